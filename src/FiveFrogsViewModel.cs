/// <summary>
/// Another ViewModel subclass, holding only its single shared instance.
/// </summary>
public class FiveFrogsViewModel : ViewModel
{
    public static readonly FiveFrogsViewModel Instance = new FiveFrogsViewModel();
}
