/// <summary>
/// Level-manager contract with one member, HideAllScreens, which takes no arguments and returns
/// nothing.
/// </summary>
public interface ILevelManager 
{
    void HideAllScreens();
}
