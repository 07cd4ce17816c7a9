// One button of a menu list: Name is its key, Text its label, Actif whether it is drawn, IsOn its on/off state.
public class Button_menu
{
    public const int type_button_couleur = 1;   // on/off: label "<name> On" / "<name> Off"
    public const int type_button_action = 2;    // push button
    public const int type_button_actif = 3;     // main-menu toggle showing a panel

    public string Name { get; set; }
    public string Text { get; set; }
    public bool IsOn { get; set; }
    public int Type { get; set; }
    public bool Actif { get; set; }
    public string Text_origine { get; set; }

    public void SetIsOn(bool on)
    {
        IsOn = on;
        if (Type == type_button_couleur)
        {
            string origine = string.IsNullOrEmpty(Text_origine) ? Name : Text_origine;
            Text = origine + (on ? " Off" : " On");
        }
    }

    public bool IsActif()
    {
        return Actif;
    }

    public void SetActif(bool actif)
    {
        Actif = actif;
    }

    public void SetText(string text)
    {
        Text = text;
    }
}
