/*
 * Shows popup pages through PopupManager and awaits the result each page supplies through its
 * returnResultTask. Every method here swallows exceptions, turning failures into default values.
 */
using MauiPopup.Services;
using MauiPopup.Views;

namespace MauiPopup;

public class PopupAction
{
    public static async Task<T?> DisplayPopup<T>(BasePopupPage page)
    {
        try
        {
            await PopupManager.ShowAsync(page);
            // A result that is not a T, including null, yields default; for example, a string
            // result requested as int gives 0.
            return await page.returnResultTask.Task is T result ? result : default;
        }
        catch (Exception)
        {
            return default;
        }
    }

    public static async Task<string> DisplayPopup(BasePopupPage page)
    {
        try
        {
            await PopupManager.ShowAsync(page);
            // Null or non-string results become an empty string, so this overload never returns
            // null.
            return await page.returnResultTask.Task is string value ? value : "";
        }
        catch (Exception)
        {
            return "";
        }
    }

    public static async Task ClosePopup(object? returnValue = null)
    {
        try
        {
            await PopupManager.CloseCurrentAsync(returnValue);
        }
        catch (Exception)
        {
        }
    }

    public static async Task CloseAllPopups()
    {
        try
        {
            await PopupManager.CloseAllAsync();
        }
        catch (Exception)
        {
        }
    }

    public static bool IsPopupOpen => PopupManager.IsPopupOpen;
}
