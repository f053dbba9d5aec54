using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Mopups.Pages;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.ViewModels.PopUp;

/// <summary>
/// Demande à l'utilisateur de choisir le meublé auquel rattacher la visite.
/// </summary>
public partial class SelectionMeublePopup : PopupPage
{
    private Meuble? _meubleSelectionne;

    /// <summary>
    /// Construit la popup à partir des meublés proposés.
    /// </summary>
    /// <param name="meubles">Liste des meublés proposés.</param>
    /// <param name="infoMeubleLocal">
    /// Information du meublé qui n'est plus présent sur ce poste, lorsqu'elle est connue.
    /// </param>
    public SelectionMeublePopup(List<Meuble> meubles, string infoMeubleLocal)
    {
        InitializeComponent();

        // With no known local rental, the subtitle uses the message without a name.
        LabelSousTitre.Text = string.IsNullOrWhiteSpace(infoMeubleLocal)
            ? "Son meublé n'est plus présent sur ce poste. Sélectionnez le meublé correspondant pour terminer la synchronisation."
            : "Son meublé « " + infoMeubleLocal + " » n'est plus présent sur ce poste. Sélectionnez le meublé correspondant pour terminer la synchronisation.";

        // Blank MeubAdresse1 values show a placeholder name, and each row keeps its rental so a
        // selection maps back to it.
        ListeMeubles.ItemsSource = meubles
            .Select(meuble => new LigneMeuble
            {
                Denomination = string.IsNullOrWhiteSpace(meuble.MeubAdresse1)
                    ? "(sans dénomination)"
                    : meuble.MeubAdresse1,
                Adresse = meuble.InfoMeuble,
                Meuble = meuble
            })
            .ToList();
    }

    /// <summary>
    /// This completes only from the two buttons, and background taps do not close the popup, so a
    /// caller's await ends with a rental or null.
    /// </summary>
    private readonly TaskCompletionSource<Meuble?> _resultat = new();

    /// <summary>
    /// Attend la sélection du meublé ou la fermeture de la popup.
    /// </summary>
    /// <returns>Le meublé sélectionné, ou null si l'utilisateur annule.</returns>
    public Task<Meuble?> AttendreSelectionAsync() => _resultat.Task;

    private void ListeMeubles_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        _meubleSelectionne = (e.CurrentSelection.FirstOrDefault() as LigneMeuble)?.Meuble;
        // Clearing the selection disables confirmation again, so confirming always passes a
        // non-null rental.
        BoutonConfirmer.IsEnabled = _meubleSelectionne is not null;
    }

    private async void Confirmer_Clicked(object sender, EventArgs e)
    {
        await TerminerAsync(_meubleSelectionne);
    }

    private async void Annuler_Clicked(object sender, EventArgs e) => await TerminerAsync(null);

    private async Task TerminerAsync(Meuble? meuble)
    {
        // The popup is removed before the result is set, so the awaiting caller resumes only once
        // the popup has left the screen.
        await Mopups.Services.MopupService.Instance.RemovePageAsync(this, false);
        // TrySetResult keeps the first outcome, so a second tap on either button during removal
        // changes nothing.
        _resultat.TrySetResult(meuble);
    }

    /// <summary>
    /// Ligne affichée dans la liste des meublés.
    /// </summary>
    private sealed class LigneMeuble
    {
        public string Denomination { get; init; } = string.Empty;
        public string Adresse { get; init; } = string.Empty;
        public Meuble? Meuble { get; init; }
    }
}
