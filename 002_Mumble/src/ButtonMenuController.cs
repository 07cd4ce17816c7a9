/*
 * Binds a menu button to its Button_menu model. A click flips the model's on/off state when the
 * button is a toggle, redraws the label and colour from the model, then reports the menu index and
 * button name to the menu controller. SetButtonMenu and SetMenuParent must be called before the
 * first click or redraw.
 */
using UnityEngine;
using UnityEngine.UI;

// On each menu button cloned from a template: shows its Button_menu and hands its clicks to the menu.
public class ButtonMenuController : MonoBehaviour
{
    public Text ButtonText;

    protected Button_menu button_menu;
    private int menu_parent;

    private static readonly Color couleur_normale = new Color(0.788f, 1f, 1f);
    private static readonly Color couleur_on = new Color(1f, 0.64f, 0f);

    void Awake()
    {
        if (ButtonText == null)
        {
            ButtonText = GetComponentInChildren<Text>();
        }

        // each button (template or clone) answers its own click only
        Button bouton = GetComponent<Button>();
        bouton.onClick = new Button.ButtonClickedEvent();
        bouton.onClick.AddListener(ButtonClick);
    }

    public void SetButtonMenu(Button_menu button)
    {
        button_menu = button;
    }

    public void SetMenuParent(int type_menu)
    {
        menu_parent = type_menu;
    }

    public void Update_Button_screen()
    {
        ButtonText.text = button_menu.Text;
        // The label turns orange only while the model is on and the button is a toggle; an action
        // button keeps the normal colour even if its IsOn is set.
        ButtonText.color = button_menu.IsOn && est_bascule() ? couleur_on : couleur_normale;
    }

    public void ButtonClick()
    {
        if (est_bascule())
        {
            button_menu.SetIsOn(!button_menu.IsOn);
        }

        Update_Button_screen();
        envoyer_clic();
    }

    protected virtual bool est_bascule()
    {
        // In this base menu every type except action (2) toggles, so types 1 and 3 both do.
        return button_menu.Type != Button_menu.type_button_action;
    }

    protected virtual void envoyer_clic()
    {
        InterfaceMenuController menu = GameObject.FindGameObjectWithTag("InterfaceController").GetComponent<InterfaceMenuController>();
        menu.ButtonClicked(menu_parent, button_menu.Name);
    }
}
