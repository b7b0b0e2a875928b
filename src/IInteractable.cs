/// <summary>
/// Something the player can interact with or inspect; the GameEventListener responses call these.
/// </summary>
public interface IInteractable
{
    bool IsInspectable();

    void Inspect();

    void Interact();
}
