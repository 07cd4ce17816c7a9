// The scene builders: each makes the objects, components and public fields its scene's scripts use; art is left out (blank placeholders).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.Scene("login", Login);
    }

    public static GameObject Make(string name, GameObject parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

    public static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    // "login": SFS_Login and SFS_Supervisor with the login menu; avatar buttons avatarM_B..avatarF_E (type letter last), avatarCynorel_A.
    public static void Login()
    {
        var canvas = Make("Canvas");
        var menu = Make("LoginMenu", canvas);
        var controller = Make("SFS_Controller");
        var sup = controller.AddComponent<SFS_Supervisor>();
        sup.loginMenu = menu;
        sup.createInstantMenu = Make("CreateInstantMenu", canvas);
        sup.createAdvancedMenu = Make("CreateAdvancedMenu", canvas);
        var login = controller.AddComponent<SFS_Login>();
        login.multiscene = true;
        login.usernameField = Add<InputField>("usernameField", menu);
        login.choix_lamgue = Add<Dropdown>("choix_lamgue", menu);
        foreach (var l in new[] { "Français", "English" }) login.choix_lamgue.options.Add(new Dropdown.OptionData(l));
        login.messageText = Add<Text>("messageText", menu);
        var gender = Make("Gender", menu);
        var group = gender.AddComponent<ToggleGroup>();
        foreach (var name in new[] { "isMale_0", "isFemale_0" })
        {
            var t = Add<Toggle>(name, gender);
            t.group = group;
            t.onValueChanged.AddListener(on => login.select_gender());
            if (name == "isMale_0") login.isMale_0 = t; else login.isFemale_0 = t;
        }
        login.panelTempUsers = Make("panelTempUsers", menu);
        login.panelusersMale = Make("panelusersMale", login.panelTempUsers);
        login.panelusersFemale = Make("panelusersFemale", login.panelTempUsers);
        foreach (var type in new[] { "B", "C", "D", "E" })
        {
            Button("avatarM_" + type, login.panelusersMale, () => login.connect_and_log(type));
            Button("avatarF_" + type, login.panelusersFemale, () => login.connect_and_log(type));
        }
        login.panelCynorel = Make("panelCynorel", menu);
        login.passwordField = Add<InputField>("passwordField", login.panelCynorel);
        Button("avatarCynorel_A", login.panelCynorel, () => login.connect_and_log("A"));
        login.bt_exit = Button("Exit", menu, login.Exit).gameObject;
    }
}
