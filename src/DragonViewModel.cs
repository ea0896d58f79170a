/// <summary>
/// A ViewModel subclass with one shared instance and no members of its own.
/// </summary>
public class DragonViewModel : ViewModel
{
    public static readonly DragonViewModel Instance = new DragonViewModel();
}
