/// <summary>
/// Declares the Unity-style Start, Update, OnEnable and OnGUI methods, plus setting buttons'
/// interactability from a learn-mode flag.
/// </summary>
public interface StartInterface
{
    void Start();
    void Update();
    void OnEnable();
    void OnGUI();
    void SetButtonsInteractable(bool learn_mode);
}
