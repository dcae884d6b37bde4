/// <summary>
/// Marks dialog views; it adds nothing to BaseView's Show and Hide.
/// </summary>
public class DialogBaseView : BaseView
{
}
