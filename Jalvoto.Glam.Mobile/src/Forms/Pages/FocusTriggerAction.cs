using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

/// <summary>
/// Trigger action of IdentificationView's e-mail entry: gives the entry the focus when Focused is
/// true, takes it away when false.
/// </summary>
public class FocusTriggerAction : TriggerAction<Entry>
{
    public bool Focused { get; set; }

    protected override void Invoke(Entry entry)
    {
        if (Focused)
            entry.Focus();
        else
            entry.Unfocus();
    }
}

/// <summary>
/// When the e-mail entry loses the focus, IsEmailFocused goes back to false, so that setting it to
/// true again gives the focus back.
/// </summary>
public class UnfocusedTriggerAction : TriggerAction<Entry>
{
    protected override void Invoke(Entry entry)
    {
        if (entry.BindingContext is IdentificationViewModel viewModel)
            viewModel.IsEmailFocused = false;
    }
}
