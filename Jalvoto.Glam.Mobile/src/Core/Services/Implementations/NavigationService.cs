using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Service permettant la navigation entre les VM via << Shell >> sans
/// connaître leur nom de classe complet ni identifiant de page (Uri)
/// !!ATTENTION, utilise la propriété BindingContext pour retrouver une VM et la Page d'appel
/// </summary>
public class NavigationService : INavigationService
{
  public Task NavigateToAsync(IBaseViewModel vm)
  {
    ConvertVMToPage(vm);
    // Returns null rather than a Task, so awaiting the result throws NullReferenceException.
    return null;
  }

  public T GetPageViewModel<T>() where T : new()
  {
    // Only the navigation stack of the current Shell item is searched, and a page matches only
    // when its BindingContext is exactly T; a subclass of T does not match.
    Microsoft.Maui.Controls.Page? page =
      (from f in Shell.Current.CurrentItem.CurrentItem.Stack
       where f != null
        && f.BindingContext?.GetType() == typeof(T)
       select f as Page).FirstOrDefault();

    return page != null ? (T)page.BindingContext : default(T);
  }

  public Microsoft.Maui.Controls.View ConvertVMToPage(IBaseViewModel vm)
  {
    try
    {
      ViewModelViewConverter oConverter = new ViewModelViewConverter();
      return oConverter.Convert(vm, typeof(ContentView), null, null) as ContentView;
    }
    catch (Exception ex)
    {
      throw ex;
    }
  }
}
