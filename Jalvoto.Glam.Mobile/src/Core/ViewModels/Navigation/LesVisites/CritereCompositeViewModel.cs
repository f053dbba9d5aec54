using System.Collections.Generic;
using MvvmCross.Commands;
using System;
using CommunityToolkit.Mvvm.Input;

// ReSharper disable once CheckNamespace
using System.Linq;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

/// <summary>
/// Base class for criteria whose value and comments are joined from child criteria with '|'
/// separators.
/// </summary>
public abstract class CritereCompositeViewModel<TValeur, TViewModel> : CritereViewModel<TValeur>
    where TValeur : struct, IComparable
    where TViewModel : CritereViewModel
{
    protected bool _modeET;
    /// <summary>
    /// Minimum number of children that must have a comment in AND mode; null means all of them.
    /// </summary>
    protected int? ckm;

    private List<TViewModel> _Criteres;

    public List<TViewModel> Criteres
    {
        get => _Criteres;
        set
        {
            // Sets the parent of each child to this composite instance
            if (value.Count > 0)
                value.ForEach(x => x.Parent = this);
            if (_Criteres != value)
                SetProperty(ref _Criteres, value);
        }
    }

    protected CritereCompositeViewModel(int numero, IResultat resultat, params TViewModel[] criteres) : base(numero,
        resultat)
    {
        Criteres = criteres.ToList();
        foreach (var child in criteres)
        {
            child.Parent = this;
        }
    }

    public override string ValeurAsString
    {
        get
        {
            // Important : joindre les valeurs de TOUS les critères enfants.
            return string.Join("|", Criteres.Select(c => c.ValeurAsString).ToArray());
        }
        set
        {
            // The base receives the whole joined string first, and then each child receives its
            // own part.
            base.ValeurAsString = value;
            // Split value by '|' and push each part into child critere. If there are fewer parts
            // than children, remaining children are left unchanged; extra parts are ignored.
            if (string.IsNullOrEmpty(value))
            {
                // Clear all children when value is empty, unset or null
                foreach (var child in Criteres)
                    child.ValeurAsString = null;
                return;
            }

            var parts = value.Split('|');
            int i = 0;
            foreach (var child in Criteres)
            {
                if (i >= parts.Length) break;
                child.ValeurAsString = parts[i];
                i++;
            }
        }
    }

    public override string Commentaire
    {
        get
        {
            if (Criteres == null || !CommentairesIndependant)
            {
                return base.Commentaire;
            }

            // A null child comment joins as an empty segment, so the positions stay aligned with
            // the children.
            return string.Join("|", Criteres.Select(c => c.Commentaire).ToArray());
        }
        set
        {
            base.Commentaire = value;
            // Split the composite string by '|' and reassign each part to the child critere.
            if (Criteres != null && CommentairesIndependant)
            {
                if (string.IsNullOrEmpty(base.Commentaire))
                {
                    // Clear all children when value is empty, unset or null
                    foreach (var child in Criteres)
                        child.Commentaire = null;
                    return;
                }

                var parts = base.Commentaire.Split('|');
                int i = 0;
                foreach (var child in Criteres)
                {
                    if (i >= parts.Length) break;
                    child.Commentaire = parts[i];
                    i++;
                }
            }
        }
    }

    protected virtual TViewModel[] GetCriteres() => Criteres.ToArray();

    protected virtual bool CalculerResultatCommentaireComposite(CritereViewModel[] criteres)
    {
        // In OR mode one commented child is enough; in AND mode all of them need a comment, or at
        // least ckm of them when ckm is set.
        if (_modeET == false)
        {
            return criteres.Any(x => x.HasCommentaire);
        }

        if (ckm is null)
        {
            return criteres.All(x => x.HasCommentaire);
        }

        var ck = criteres.Count(x => x.HasCommentaire);

        return ck >= ckm;
    }
}
