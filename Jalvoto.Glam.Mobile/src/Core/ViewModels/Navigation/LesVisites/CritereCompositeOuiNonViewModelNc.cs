using MvvmCross.Commands;
using System;

// ReSharper disable once CheckNamespace
using System.Linq;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

/// <summary>
/// Composite yes/no/NC criterion whose value is derived from its children: all must pass, any must
/// pass, or at least a minimum number must pass.
/// </summary>
public class CritereCompositeOuiNonViewModelNc : CritereCompositeViewModel<eCritereOuiNonNa, CritereViewModel>
{
    private int? _nombreMiniAValider;
    private bool _suspendRecalcul;

    public CritereCompositeOuiNonViewModelNc(int numero, IResultat resultat, bool modeET,
        params CritereViewModel[] criteres)
        : base(numero, resultat, criteres)
    {
        _modeET = modeET;
    }

    /// <summary>
    /// A minimum-count composite always runs in AND mode, so CalculerValeurComposite takes its
    /// counting branch whenever nombreMiniAValider is set.
    /// </summary>
    public CritereCompositeOuiNonViewModelNc(int numero, IResultat resultat, int nombreMiniAValider,
        params CritereViewModel[] criteres)
        : base(numero, resultat, criteres)
    {
        _modeET = true;
        _nombreMiniAValider = nombreMiniAValider;
    }

    private bool _compositeValide { get; set; }

    public static eCritereOuiNonNa? CalculerValeurComposite(CritereViewModel critereParent,
        CritereViewModel<bool>[] criteres, bool modeET = true, int? nombreMiniAValider = null)
    {
        // When the result engine reports a real value for the children, it wins and the yes/no
        // counting below is skipped.
        var c = critereParent.ResultatViewModel.CalculerValeurCompositeReel(critereParent, criteres, out var hasReel,
            true);
        if (hasReel)
        {
            // True maps to Oui and false maps to Non here.
            return c ? eCritereOuiNonNa.Oui : eCritereOuiNonNa.Non;
        }

        // No children gives null rather than Non, so an empty composite stays unanswered.
        if (!criteres.Any()) return null;

        // Cas spécifique : composite NC pur (tous les enfants contiennent "NC") → maintenir NC
        var isCompositeNcPur = critereParent as CritereCompositeOuiNonViewModelNc;
        // Only an NC composite keeps None while every child is unset; a composite of another type
        // with all children unset reaches the filter and gets null.
        if (isCompositeNcPur != null && isCompositeNcPur.Valeur == eCritereOuiNonNa.None)
        {
            if (criteres.All(q => !q.Valeur.HasValue))
            {
                return eCritereOuiNonNa.None;
            }
        }

        // Children with no value (NC) are left out of the all/any checks, so they count neither
        // for nor against.
        var criteresFiltered = criteres.Where(q => q.Valeur.HasValue).ToArray();

        if (criteresFiltered.Length == 0) return null;

        bool compositeValeur;

        if (modeET && nombreMiniAValider != null)
        {
            // Calcul classique pour les composites complexes
            var autres = criteres.Length - criteresFiltered.Length;
            var nombre = nombreMiniAValider.Value - autres;

            // OU : gérer le cas où le nombre minimum à valider est dépassé par des NC
            compositeValeur = nombre <= 0 || criteresFiltered.Count(q => q.Valeur == true) >= nombre;
        }
        else
        {
            if (modeET)
            {
                // Tous les critères doivent être satisfaits

                compositeValeur = criteresFiltered.All(q => q.Valeur == true);
            }
            else
            {
                // Au moins un critère doit être satisfait

                compositeValeur = criteresFiltered.Any(q => q.Valeur == true);
            }
        }

        var res = compositeValeur ? eCritereOuiNonNa.Oui : eCritereOuiNonNa.Non;
        return res;
    }

    /// <summary>
    /// The clone is a CritereCompositeOuiNonViewModelNc carrying the mode and the minimum count.
    /// </summary>
    public override CritereViewModel DoClone()
    {
        var r = new CritereCompositeOuiNonViewModelNc(Numero, ResultatViewModel, _modeET)
        {
            _nombreMiniAValider = _nombreMiniAValider,
            Criteres = Criteres.Select(x => x.Clone()).ToList(),
            AfficherNumero = AfficherNumero,
            CommentairesIndependant = CommentairesIndependant,
            AfficherCouleurResultat = AfficherCouleurResultat,
            ComprisCompletion = ComprisCompletion
        };

        return r;
    }

    /// <summary>
    /// Recomputes Valeur, Resultat and the Est* flags from the children whenever a child changes.
    /// </summary>
    public override void OnSousValeurChanged()
    {
        // Ne rien recalculer si la modification vient d'une mise à jour explicite
        if (_suspendRecalcul)
        {
            return;
        }

        // Every child is turned into a bool view model so that CalculerValeurComposite sees one
        // shape of input.
        var typedCriteres = GetCriteres()
            .Where(vm => vm != null)
            .Select<CritereViewModel, CritereViewModel<bool>>(vm =>
            {
                if (vm is CritereViewModel<bool> boolVm) return boolVm;

                // Gérer CritereOuiNonNaViewModel (générique) qui hérite de CritereViewModel<eCritereOuiNonNa>
                if (vm is CritereViewModel<eCritereOuiNonNa> naVm)
                {
                    // Convertir eCritereOuiNonNa? -> bool? : NA -> null, Oui -> true, Non -> false
                    bool? asBool = (!naVm.Valeur.HasValue || naVm.Valeur == eCritereOuiNonNa.None)
                        ? null
                        : (naVm.Valeur == eCritereOuiNonNa.Oui ? (bool?)true : false);

                    // A detached copy is made, so the original yes/no/NC child is never changed by
                    // the calculation.
                    var convertedFromNa = new CritereViewModel<bool>(naVm.Numero, naVm.ResultatViewModel)
                    {
                        Valeur = asBool,
                        AfficherNumero = naVm.AfficherNumero,
                        CommentairesIndependant = naVm.CommentairesIndependant,
                        AfficherCouleurResultat = naVm.AfficherCouleurResultat,
                        ComprisCompletion = naVm.ComprisCompletion,
                        Critere = naVm.Critere,
                        Parent = naVm.Parent,
                        Piece = naVm.Piece,
                        Resultat = naVm.Resultat,
                        ResultatPourAffichage = naVm.ResultatPourAffichage,
                        EstModifie = naVm.EstModifie,
                        EstExclu = naVm.EstExclu,
                        LibelleCourt = naVm.LibelleCourt,
                        AutresObservations = naVm.AutresObservations,
                        ValeurAsString = asBool.HasValue ? asBool.Value.ToString() : null
                    };
                    return convertedFromNa;
                }

                // For other generic child view models, create an adapter wrapping the typed value
                var adapter = new CritereViewModel<bool>(vm.Numero, vm.ResultatViewModel)
                {
                    Valeur = vm.Resultat,
                    AfficherNumero = vm.AfficherNumero,
                    CommentairesIndependant = vm.CommentairesIndependant,
                    AfficherCouleurResultat = vm.AfficherCouleurResultat,
                    ComprisCompletion = vm.ComprisCompletion,
                    Critere = vm.Critere,
                    Parent = vm.Parent,
                    Piece = vm.Piece,
                    Resultat = vm.Resultat,
                    ResultatPourAffichage = vm.ResultatPourAffichage,
                    EstModifie = vm.EstModifie,
                    EstExclu = vm.EstExclu,
                    LibelleCourt = vm.LibelleCourt,
                    AutresObservations = vm.AutresObservations
                };
                adapter.ValeurAsString = vm.Resultat.HasValue ? vm.Resultat.Value.ToString() : null;
                return adapter;
            })
            .ToArray();

        // Si tous les critères enfants sont "NC" (aucun booléen défini), le composite doit être NC
        if (typedCriteres.Any() && typedCriteres.All(q => !q.Valeur.HasValue))
        {
            Valeur = eCritereOuiNonNa.None;
            // Pour conserver la rétrocompatibilité, utiliser Resultat bool? (false = NC)
            Resultat = false;
            UpdatedCompositeValide(false);
            // Propager la mise à jour vers l'affichage si nécessaire
            OnValeurChanged();
            return;
        }

        var newVal = CalculerValeurComposite(this, typedCriteres, _modeET, _nombreMiniAValider);
        Valeur = newVal;

        // Calculer résultat legacy bool? pour compat: yes->true, no->false, NC->false
        Resultat = Valeur switch
        {
            eCritereOuiNonNa.Oui => true,
            eCritereOuiNonNa.Non => false,
            eCritereOuiNonNa.None => false,
            _ => (bool?)null
        };

        UpdatedCompositeValide(Valeur == eCritereOuiNonNa.Oui);

        // Déclencher aussi la mise à jour d'affichage de la ligne composite
        OnValeurChanged();
    }

    public void UpdatedCompositeValide(bool valeur)
    {
        _compositeValide = valeur;
        RaisePropertyChanged(() => EstVrai);
        RaisePropertyChanged(() => EstFaux);
        RaisePropertyChanged(() => EstNonConcerne);
    }

    /// <summary>
    /// The command only runs for None, because CanExecute rejects Oui and Non. A new command
    /// instance is built on every read.
    /// </summary>
    public IMvxCommand MiseAJourValeurCommand =>
        new MvxCommand<eCritereOuiNonNa>(x => { MiseAJourValeur(x); }, x => { return x == eCritereOuiNonNa.None; });

    /// <summary>
    /// Applies one answer to every child, then sets the composite to that same answer without
    /// recomputing it from the children.
    /// </summary>
    private void MiseAJourValeur(eCritereOuiNonNa valeur)
    {
        var criteres = GetCriteres().Where(vm => vm != null).ToList();

        _suspendRecalcul = true;
        try
        {
            foreach (var critere in criteres)
            {
                // The type checks are ordered from most specific to most general, so each child
                // takes the first branch that matches.
                if (critere is CritereOuiNonViewModel oui)
                {
                    switch (valeur)
                    {
                        case eCritereOuiNonNa.Oui:
                            oui.EstVrai = true;
                            break;
                        case eCritereOuiNonNa.Non:
                            oui.EstFaux = true;
                            break;
                        case eCritereOuiNonNa.None:
                            // NA : forcer null (aucun critère évalué)
                            oui.UpdateValeur(null);

                            oui.Statut = eStatutCritere.SaisieNonModifiee;

                            break;
                    }
                }
                else if (critere is CritereOuiNonNaViewModel nav)
                {
                    switch (valeur)
                    {
                        case eCritereOuiNonNa.Oui:
                            nav.EstVrai = true;
                            break;
                        case eCritereOuiNonNa.Non:
                            nav.EstFaux = true;
                            break;
                        case eCritereOuiNonNa.None:
                            nav.EstNonConcerne = true;
                            nav.Statut = eStatutCritere.SaisieNonModifiee;
                            break;
                    }
                }
                else if (critere is CritereViewModel<eCritereOuiNonNa> naVm)
                {
                    // Cas générique : parent est une composition de CritereViewModel<eCritereOuiNonNa>
                    naVm.UpdateValeur(valeur);
                    if (valeur == eCritereOuiNonNa.None)
                    {
                        // Pour NC explicite, forcer le statut pour ne pas être écrasé par logique de StatutSyntheseQualite
                        naVm.Statut = eStatutCritere.SaisieNonModifiee;
                    }
                }
                else if (critere is CritereViewModel<bool> b)
                {
                    switch (valeur)
                    {
                        case eCritereOuiNonNa.Oui:
                            b.UpdateValeur(true);
                            break;
                        case eCritereOuiNonNa.Non:
                            b.UpdateValeur(false);
                            break;
                        case eCritereOuiNonNa.None:
                            // NA : forcer null pour CritereViewModel<bool>
                            b.UpdateValeur(null);

                            b.Statut = eStatutCritere.SaisieNonModifiee;

                            break;
                    }
                }
                else
                {
                    switch (valeur)
                    {
                        case eCritereOuiNonNa.Oui:
                            critere.Resultat = true;
                            break;
                        case eCritereOuiNonNa.Non:
                            critere.Resultat = false;
                            break;
                        case eCritereOuiNonNa.None:
                            // NA : marquer null et statut
                            critere.Resultat = null;
                            critere.Statut = eStatutCritere.SaisieNonModifiee;
                            break;
                    }
                }
            }

            // Both branches set the same status; Valeur is written directly while recalculation is
            // suspended.
            if (valeur == eCritereOuiNonNa.None)
            {
                Statut = eStatutCritere.SaisieNonModifiee;
                Valeur = eCritereOuiNonNa.None;
            }
            else
            {
                Statut = eStatutCritere.SaisieNonModifiee;
                if (valeur == eCritereOuiNonNa.Oui)
                    Valeur = eCritereOuiNonNa.Oui;
                if (valeur == eCritereOuiNonNa.Non)
                    Valeur = eCritereOuiNonNa.Non;
            }
        }
        finally
        {
            // The flag is cleared before the parent is notified, and it is cleared even if a child
            // write throws, so later child changes still recompute.
            _suspendRecalcul = false;
            // Mettre à jour le Resultat legacy en tenant compte du mode actuel.
            // Si l'état global vaut `Oui` alors Resultat = true.
            // Si l'état global vaut `Non` alors Resultat = false.
            // Si l'état est `None` alors Resultat = false (tous critères NC).
            switch (Valeur)
            {
                case eCritereOuiNonNa.Oui:
                    Resultat = true;
                    break;
                case eCritereOuiNonNa.Non:
                case eCritereOuiNonNa.None:
                    Resultat = false;
                    break;
            }
            UpdatedCompositeValide(Valeur == eCritereOuiNonNa.Oui);
            // Notifier la UI que les propriétés ont changé
            RaisePropertyChanged(() => Valeur);
            RaisePropertyChanged(() => Resultat);
            // Important : propager aussi le recalcul vers le parent (pour que les composites imbriqués soient mis à jour)
            if (Parent != null) Parent.OnSousValeurChanged();
        }
    }

    /// <summary>
    /// The setter is empty, so two-way bindings cannot change the value; answers come in through
    /// MiseAJourValeurCommand or the children.
    /// </summary>
    public virtual bool EstVrai
    {
        get => Valeur == eCritereOuiNonNa.Oui;
        set
        {
        }
    }

    public virtual bool EstFaux
    {
        get => Valeur == eCritereOuiNonNa.Non;
        set
        {
        }
    }

    public virtual bool EstNonConcerne
    {
        get => Valeur == eCritereOuiNonNa.None;
        set
        {
            if (value)
            {
                UpdateValeur(eCritereOuiNonNa.None);
                RaisePropertyChanged(() => EstFaux);
                RaisePropertyChanged(() => EstVrai);
                RaisePropertyChanged(() => EstNonConcerne);
            }
        }
    }

    public override string ValeurAsString
    {
        get
        {
            // NC is written as one "NC" per child, for example three children give "NC|NC|NC",
            // which the setter reads back as all-NC.
            if (Valeur == eCritereOuiNonNa.None)
            {
                if (Criteres != null && Criteres.Any())
                {
                    var children = Criteres.Select(c => "NC").ToArray();
                    return string.Join("|", children);
                }

                return "NonConcerne";
            }

            if (Criteres != null && Criteres.Any())
            {
                // A child with no value contributes an empty segment, so the part positions still
                // line up with the children.
                var children = Criteres.Select(c => c.ValeurAsString ?? string.Empty).ToArray();
                return string.Join("|", children);
            }

            return Valeur switch { eCritereOuiNonNa.Oui => "True", eCritereOuiNonNa.Non => "False", eCritereOuiNonNa.None => "NonConcerne", _ => string.Empty };
        }
        // The checks run in order: all-NC pipe lists first, then "NC", "NC:payload" and
        // "NonConcerne", then per-child parts, then a lone bool.
        set
        {
            // NC composite detection: formats we accept:
            // - "NC|NC|NC" => all children set to NC
            // - "NonConcerne" => same semantic
            // Empty string should not be treated as NC.
            if (!string.IsNullOrEmpty(value) && value.Contains("|"))
            {
                var parts = value.Split('|');
                // A list mixing NC with other values is not all-NC and falls through to per-child
                // assignment.
                bool allNc = parts.All(p => p == "NC" || p == "NonConcerne");
                if (allNc)
                {
                    // Mark composite as numeric NC (use dedicated enum value)
                    _suspendRecalcul = true;
                    try
                    {
                        // Ensure the composite's numeric result is explicitly set to None
                        Valeur = eCritereOuiNonNa.None;
                        Statut = eStatutCritere.SaisieNonModifiee;
                        // Keep legacy Resultat in a consistent pre-validated state
                        Resultat = false;
                        // Mark children as NC (string) without altering their underlying typed Valeur
                        if (Criteres != null && Criteres.Any())
                        {
                            foreach (var child in Criteres)
                            {
                                // Set the string representation for children so serialization is consistent
                                child.ValeurAsString = "NC";
                                child.Statut = eStatutCritere.SaisieNonModifiee;
                                // Explicitly mark children as null so downstream calculation treats them as not considered
                                child.Resultat = null;
                            }
                        }
                        UpdatedCompositeValide(false);
                        RaisePropertyChanged(() => EstVrai);
                        RaisePropertyChanged(() => EstFaux);
                        RaisePropertyChanged(() => EstNonConcerne);
                    }
                    finally
                    {
                        _suspendRecalcul = false;
                    }
                    return;
                }
            }

            // Because "NonConcerne" already matches here, the single-value branch below is only
            // reached for that same string once this one has been passed.
            if (!string.IsNullOrEmpty(value) && (value == "NC" || value == "NonConcerne" || value.StartsWith("NC:")))
            {
                // NC with optional payload: "NC:.." or simple 'NC'
                _suspendRecalcul = true;
                try
                {
                    // No separate suppressed-NC semantics anymore: set numeric None for NC explicit values
                    Valeur = eCritereOuiNonNa.None;
                    Statut = eStatutCritere.SaisieNonModifiee;
                    Resultat = false; // legacy placeholder until validation

                    if (Criteres != null && Criteres.Any())
                    {
                        // If explicit NC, or 'NC:' with no payload -> mark all children as NC (no payload)
                        if (value == "NC" || value == "NC:")
                        {
                            foreach (var child in Criteres)
                            {
                                child.ValeurAsString = null; // set child to no value / NC
                                child.Statut = eStatutCritere.SaisieNonModifiee;
                                child.Resultat = null;
                            }
                        }
                        else
                        {
                            // If 'NC:<payload>' is given, set children according to payload parts (pipe-separated)
                            var payload = value.Substring(3);
                            if (string.IsNullOrEmpty(payload))
                            {
                                foreach (var child in Criteres)
                                {
                                    child.ValeurAsString = null;
                                    child.Statut = eStatutCritere.SaisieNonModifiee;
                                    child.Resultat = null;
                                }
                            }
                            else
                            {
                                var parts = payload.Split('|');
                                int i = 0;
                                foreach (var child in Criteres)
                                {
                                    if (i >= parts.Length) break;
                                    // Assign child's string value using same semantics
                                    child.ValeurAsString = string.IsNullOrEmpty(parts[i]) ? null : parts[i];
                                    // Explicit statut to avoid 'not evaluated' detection later
                                    child.Statut = eStatutCritere.SaisieNonModifiee;
                                    // Ensure child's Resultat is explicit as well
                                    child.Resultat = null;
                                    i++;
                                }
                            }
                        }
                    }

                    UpdatedCompositeValide(false);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
                finally
                {
                    _suspendRecalcul = false;
                }
                return;
            }

            // Handle single NC maintained for backward compatibility
            if (value == "NonConcerne")
            {
                _suspendRecalcul = true;
                try
                {
                    Valeur = eCritereOuiNonNa.None;
                    Statut = eStatutCritere.SaisieNonModifiee;
                    Resultat = false; // legacy placeholder until validation
                    UpdatedCompositeValide(false);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
                finally
                {
                    _suspendRecalcul = false;
                }
                return;
            }

            // Delegate to children by splitting on '|' and assigning per-child.
            if (Criteres != null && Criteres.Any())
            {
                if (string.IsNullOrEmpty(value))
                {
                    foreach (var child in Criteres)
                        child.ValeurAsString = null;
                }
                else
                {
                    // Extra parts are ignored and extra children are left unchanged; the value is
                    // then recomputed from the children.
                    var parts = value.Split('|');
                    int i = 0;
                    foreach (var child in Criteres)
                    {
                        if (i >= parts.Length) break;
                        child.ValeurAsString = parts[i];
                        i++;
                    }
                }

                // Recalculate composite value after delegation
                OnSousValeurChanged();

                return;
            }

            // Non-composite assign
            if (bool.TryParse(value, out var b))
            {
                // If true -> Oui else Non
                Valeur = b ? eCritereOuiNonNa.Oui : eCritereOuiNonNa.Non;
                Statut = eStatutCritere.SaisieNonModifiee;
                return;
            }

            // Leave empty/unknown
        }
    }
}
