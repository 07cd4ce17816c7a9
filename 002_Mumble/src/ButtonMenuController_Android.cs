using UnityEngine;

// The menu button of the Android menu: only type 1 buttons switch on/off; clicks go to InterfaceMenuController_Android.
public class ButtonMenuController_Android : ButtonMenuController
{
    protected override bool est_bascule()
    {
        return button_menu.Type == Button_menu.type_button_couleur;
    }

    protected override void envoyer_clic()
    {
        FindObjectOfType<InterfaceMenuController_Android>().ButtonClicked(button_menu.Name);
    }
}
