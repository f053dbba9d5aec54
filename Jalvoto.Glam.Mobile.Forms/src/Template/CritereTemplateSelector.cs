/*
 * Picks a DataTemplate for each criterion view model by looking up the item's exact runtime type
 * in a map from type to template. The template properties are set on the selector, usually from
 * XAML. The map is built from them on the first template request, so they must be assigned before
 * any item is shown. Several view model types share one template.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Template
{
    public class CritereTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DataTemplateSurface { get; set; }
        public DataTemplate DataTemplateVide { get; set; }
        public DataTemplate DataTemplateComplexeOuiNon { get; set; }
        public DataTemplate DataTemplateComplexeElementOuiNon { get; set; }
        public DataTemplate DataTemplateComplexeEtatProprete { get; set; }
        public DataTemplate DataTemplateOuiNon { get; set; }
        public DataTemplate DataTemplateCombo { get; set; }
        public DataTemplate DataTemplateOuiNonNa { get; set; }
        public DataTemplate DataTemplateMajeurMineur { get; set; }

        /// <summary>
        /// Because this map is static, every selector instance shares it. It is filled once, from
        /// the templates of whichever instance first selects a template, and later instances reuse
        /// that map.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type, DataTemplate> RelationTypeDataTemplate
        {
            get;
            set;
        }
        void InitRelation()
        {
            // Only the first call fills the map. A template property that is still null at that
            // moment is stored as null.
            if (RelationTypeDataTemplate is null)
            {
                RelationTypeDataTemplate = new System.Collections.Generic.Dictionary<System.Type, DataTemplate>()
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
                { typeof(CritereOuiNonViewModel), DataTemplateOuiNon },
                { typeof(CritereComboViewModel), DataTemplateCombo },
                { typeof(CritereCommunComboViewModel), DataTemplateCombo },
                { typeof(CritereOuiNonNaViewModel), DataTemplateOuiNonNa },
                { typeof(CritereMajeurMineurViewModel), DataTemplateMajeurMineur },
             };
            }
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            InitRelation();

            // The lookup matches the exact type, so a subclass of a mapped view model finds no
            // entry. An unmapped type gets null instead of a template.
            if (!RelationTypeDataTemplate.ContainsKey(item.GetType()))
            {
                return null;
            }
            return RelationTypeDataTemplate[item.GetType()];
        }
    }
}
