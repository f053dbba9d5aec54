/*
 * Shows a criterion's number inside a frame and colours the frame and a label box from three
 * bindable values: the status, the result, and whether the result is shown. A change to Statut,
 * Resultat or AfficherResultat goes through one static callback that recolours both elements. The
 * constructor runs the same update once, so the default values are applied on creation. Numero and
 * AfficherNumero have no change callback, so changing them never triggers recolouring.
 */
using System.CodeDom.Compiler;

using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomFrameNumeroCritere : ContentView
{
    #region Properties

    //***********************************************

    /// <summary>
    /// NUMERO
    /// </summary>
    public static readonly BindableProperty NumeroProperty = BindableProperty.Create(
            propertyName: nameof(Numero),
            returnType: typeof(int),
            declaringType: typeof(CustomFrameNumeroCritere),
            defaultValue: 0);

    public int Numero
    {
        get => (int)GetValue(NumeroProperty);
        set => SetValue(NumeroProperty, value);
    }

    /// <summary>
    /// AfficherNumero
    /// </summary>
    public static readonly BindableProperty AfficherNumeroProperty = BindableProperty.Create(
            propertyName: nameof(AfficherNumero),
            returnType: typeof(bool),
            declaringType: typeof(CustomFrameNumeroCritere),
            defaultValue: true);

    public bool AfficherNumero
    {
        get => (bool)GetValue(AfficherNumeroProperty);
        set => SetValue(AfficherNumeroProperty, value);
    }

    /// <summary>
    /// When false, the frame uses the "not displayed" colour whatever Resultat holds, unless Statut
    /// is NonConcerne, which takes priority.
    /// </summary>
    public static readonly BindableProperty AfficherResultatProperty = BindableProperty.Create(
            propertyName: nameof(AfficherResultat),
            returnType: typeof(bool),
            declaringType: typeof(CustomFrameNumeroCritere),
            defaultValue: true,
            propertyChanged: StatutOuResultatChanged);

    public bool AfficherResultat
    {
        get => (bool)GetValue(AfficherResultatProperty);
        set => SetValue(AfficherResultatProperty, value);
    }

    /// <summary>
    /// Nullable, so it can represent an unknown result; null yields a null frame background when
    /// the result is displayed.
    /// </summary>
    public static readonly BindableProperty ResultatProperty = BindableProperty.Create(
            propertyName: nameof(Resultat),
            returnType: typeof(bool?),
            declaringType: typeof(CustomFrameNumeroCritere),
            defaultValue: null,
            propertyChanged: StatutOuResultatChanged);

    public bool? Resultat
    {
        get => (bool?)GetValue(ResultatProperty);
        set => SetValue(ResultatProperty, value);
    }

    //***********************************************
    public static readonly BindableProperty StatutProperty = BindableProperty.Create(
            propertyName: nameof(Statut),
            returnType: typeof(eStatutCritere),
            declaringType: typeof(CustomFrameNumeroCritere),
            defaultValue: eStatutCritere.NonConcerne,
            propertyChanged: StatutOuResultatChanged);

    /// <summary>
    /// Statut drives both colours: the label box through GetBoxEtiquetteColor, and the frame when
    /// it equals NonConcerne.
    /// </summary>
    public eStatutCritere Statut
    {
        get => (eStatutCritere)GetValue(StatutProperty);
        set => SetValue(StatutProperty, value);
    }
    #endregion Properties
    //***********************************************
    public CustomFrameNumeroCritere()
    {
        // Must run first, because it creates BoxEtiquette and FrameCritere, which the update below
        // writes to.
        InitializeComponent();
        // Change callbacks do not fire for default values, so this applies the initial colours.
        // With the defaults (Statut NonConcerne), the box becomes DarkGray and the frame
        // LightGray.
        UpdateBoutonCommentaire();
    }
    //***********************************************

    private Color GetFrameCritereBackGroundColor()
    {
        // For example, with AfficherResultat false and Resultat true, this returns the "not
        // displayed" colour, not the OK colour.
        if (!AfficherResultat)
        {
            // The key must be present in the application resources for this lookup and cast to
            // succeed; the same holds for the other keys below.
            return (Color)Application.Current.Resources["CouleurCritereNonAffiche"];
        }
        // A null Resultat falls to the discard arm and returns null, which is then assigned as the
        // frame background.
        return Resultat switch
        {
            true => (Color)Application.Current.Resources["CouleurCritereOK"],
            false => (Color)Application.Current.Resources["CouleurCritereNOK"],
            _ => null
        };
    }
    //***********************************************
    private Color GetBoxEtiquetteColor()
    {
        // The mandatory statuses all share one colour; any status not listed here falls back to
        // plain grey.
        return Statut switch
        {
            eStatutCritere.Obligatoire or eStatutCritere.ObligatoireNonCompensable or eStatutCritere.ObligatoireCumulPossible
                => (Color)Application.Current.Resources["CouleurCritereObligatoire"],
            eStatutCritere.Optionnel
                => (Color)Application.Current.Resources["CouleurCritereOptionnel"],
            eStatutCritere.NonConcerne
                => Colors.DarkGray,
            _ => Colors.Gray,
        };
    }
    //***********************************************
    private void UpdateBoutonCommentaire()
    {
        BoxEtiquette.Color = GetBoxEtiquetteColor();
        // NonConcerne overrides every result setting. For example, Statut NonConcerne with
        // Resultat true still gives LightGray, not the OK colour.
        FrameCritere.BackgroundColor = (Statut == eStatutCritere.NonConcerne) ? Colors.LightGray : GetFrameCritereBackGroundColor();
    }
    //***********************************************
    private static void StatutOuResultatChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((CustomFrameNumeroCritere)bindable).UpdateBoutonCommentaire();
    }
}
