// A button of the Android menu: the same model; type 1 is the on/off button there too.
public class Button_menu_Android : Button_menu
{
}
