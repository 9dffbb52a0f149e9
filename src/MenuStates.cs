/// <summary>
/// Two menu states; MAINMENU, the first, is the default value.
/// </summary>
public enum MenuStates
{
    MAINMENU,
    PRIVATEMENU
}
