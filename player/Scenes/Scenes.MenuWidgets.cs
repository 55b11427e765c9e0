using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's widget parts: the GUIManager's fonts, the main menu's buttons (their background
/// follows the label, they sound on hover and click, and their label takes the menu-button font,
/// upper case), and the global tournament widget on the pause menu's tournament button.
/// </summary>
public static partial class Scenes
{
    static void BuildMenuWidgets(MenuManager menu, Button onlineTournament, GlobalTournamentScreen screen)
    {
        GUIManager gui = Root("GUIManager").AddComponent<GUIManager>();
        for (int i = 0; i < gui.fonts.Length; i++)
            gui.fonts[i] = new Font();
        gui.fontsToUpper[(int)GUIManager.FontType.MENU_BUTTON] = true;

        foreach (Button button in menu.gamePanels[(int)MenuManager.MenuState.MAIN_MENU].GetComponentsInChildren<Button>(true))
            MainMenuButton(button.gameObject);

        GlobalTournamentWidget widget = onlineTournament.gameObject.AddComponent<GlobalTournamentWidget>();
        widget.iconImage = Picture(onlineTournament.gameObject, "OnlineTournamentIcon");
        widget.nameText = Label(onlineTournament.gameObject, "OnlineTournamentName");
        widget.statusText = Label(onlineTournament.gameObject, "OnlineTournamentStatus");
        screen.globalTournamentWidgets.Add(widget);
    }

    static void MainMenuButton(GameObject button)
    {
        MenuButton menuButton = button.AddComponent<MenuButton>();
        menuButton.text = button.GetComponentInChildren<Text>(true);
        UpdateFont font = menuButton.text.gameObject.AddComponent<UpdateFont>();
        font.onStart = true;
        font.fontType = GUIManager.FontType.MENU_BUTTON;
        menuButton.background = Child(button, button.name + "Background").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
        menuButton.backgroundActive = Child(button, button.name + "BackgroundActive").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
        button.AddComponent<GUIObjectSound>();
    }
}
