/*
 * Picks a display template for each criterion view model by looking up the item's exact runtime
 * type in a type-to-template table. The table is built from the twelve template properties on the
 * first selection. It is then kept in a static field shared by every selector instance. Types
 * missing from the table get a null template.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

namespace Jalvoto.Glam.Mobile.Forms.Template
{
  public class CritereTemplateSelector : DataTemplateSelector
  {
    public DataTemplate DataTemplateSurface { get; set; }
    public DataTemplate DataTemplateVide { get; set; }
    public DataTemplate DataTemplateComplexeOuiNon { get; set; }
    public DataTemplate DataTemplateComplexeElementOuiNon { get; set; }
    public DataTemplate DataTemplateComplexeElementOuiNonNa { get; set; }
    public DataTemplate DataTemplateComplexeEtatProprete { get; set; }
    public DataTemplate DataTemplateOuiNon { get; set; }
    public DataTemplate DataTemplateComplexe2ElementOuiNonNc { get; set; }
    public DataTemplate DataTemplateOuiNonInverse { get; set; }
    public DataTemplate DataTemplateCombo { get; set; }
    public DataTemplate DataTemplateOuiNonNa { get; set; }
    public DataTemplate DataTemplateMajeurMineur { get; set; }

    /// <summary>
    /// Because this is static, one table serves every instance and holds the template values
    /// present when it was first built.
    /// </summary>
    private static Dictionary<Type, DataTemplate> RelationTypeDataTemplate { get; set; }

    private void InitRelation()
    {
      // ??= builds the table only while it is null, so later changes to the template properties
      // are not picked up. Several types share one template; for example, all three
      // EtatPropreteViewModel types map to DataTemplateComplexeEtatProprete.
      RelationTypeDataTemplate ??= new Dictionary<Type, DataTemplate>
      {
        { typeof(CritereSurfaceViewModel), DataTemplateSurface },
        { typeof(CritereCompositeEtatPropreteViewModel), DataTemplateComplexeEtatProprete },
        { typeof(CritereEtatPropreteViewModel), DataTemplateComplexeEtatProprete },
        { typeof(CritereCommunEtatPropreteViewModel), DataTemplateComplexeEtatProprete },
        { typeof(CritereVideViewModel), DataTemplateVide },
        { typeof(CritereCompositeOuiNonViewModel), DataTemplateComplexeOuiNon },
        { typeof(CritereCommunCompositeOuiNonViewModel), DataTemplateComplexeOuiNon },
        { typeof(CritereCommunOuiNonViewModel), DataTemplateOuiNon },
        { typeof(CritereCompositeOuiNonElementViewModel), DataTemplateComplexeElementOuiNon },
        { typeof(CritereCompositeOuiNonNaElementViewModel), DataTemplateComplexeElementOuiNonNa },
        { typeof(CritereOuiNonViewModel), DataTemplateOuiNon },
        { typeof(CritereComboViewModel), DataTemplateCombo },
        { typeof(CritereCommunComboViewModel), DataTemplateCombo },
        { typeof(CritereOuiNonNaViewModel), DataTemplateOuiNonNa },
        { typeof(CritereMajeurMineurViewModel), DataTemplateMajeurMineur },
        { typeof(CritereOuiNonViewModelInverse), DataTemplateOuiNonInverse },
        { typeof(CritereCompositeOuiNonViewModelNc), DataTemplateComplexe2ElementOuiNonNc },
      };
    }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
      InitRelation();
      // Matching uses the exact type, so a subclass of a mapped view model finds no entry and gets
      // null.
      return !RelationTypeDataTemplate.ContainsKey(item.GetType()) ? null : RelationTypeDataTemplate[item.GetType()];
    }
  }
}
