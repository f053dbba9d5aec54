/*
 * Backs one selectable row for a proposed commune modification. It exposes the DTO's fields and a
 * selection flag that can only be true when the modification is applicable. Each real change of
 * the flag raises a change notification and tells the parent view model.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;

public class ElementModificationCommuneViewModel : BaseViewModel
{
    private readonly GestionCommunesViewModel Parent;

    public ElementModificationCommuneViewModel(GestionCommunesViewModel parent, ModificationCommuneDTO modification)
    {
        Parent = parent;
        Modification = modification;
        // Writes the backing field directly, so the initial value, which mirrors applicability,
        // does not call the parent during construction.
        _EstSelectionne = modification.EstApplicable;
    }

    public ModificationCommuneDTO Modification { get; }
    public string TypeLibelle => Modification.TypeLibelle;
    public string CommuneID => Modification.CommuneID;
    public string Nom => Modification.Nom;
    public string Detail => Modification.Detail;
    public bool EstApplicable => Modification.EstApplicable;

    public bool EstSelectionne
    {
        get => _EstSelectionne;
        set
        {
            // Asking to select a row that is not applicable stores false. A value equal to the
            // current one returns early, with no notification and no call to the parent.
            bool valeurNormalisee = value && EstApplicable;

            if (_EstSelectionne == valeurNormalisee)
            {
                return;
            }

            _EstSelectionne = valeurNormalisee;
            RaisePropertyChanged(() => EstSelectionne);
            Parent.SelectionModifiee();
        }
    }

    private bool _EstSelectionne;
}
