/*
 * Label whose background colour follows a selection flag: when selected it shows CouleurSelection,
 * otherwise the CouleurFondBoutonDescription application resource colour. A per-instance converter
 * holds both colours. It is rebuilt whenever CouleurSelection changes, and every selection change
 * runs the converter and writes BackgroundColor. The constructor must build the converter before
 * applying the initial state, since the selection handler reads it.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using System;
using System.Text;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelCritereSelection : Label
    {
        /// <summary>
        /// This converter is per instance, unlike the static ones in the sibling controls, because
        /// its true colour depends on this label's own CouleurSelection.
        /// </summary>
        internal BoolToObjectConverter BoolToStyleConverter { get; set; }

        #region Properties
        public static readonly BindableProperty CouleurSelectionProperty = BindableProperty.Create(
                                                propertyName: "CouleurSelection",
                                              returnType: typeof(Color),
                                              declaringType: typeof(CustomStackLayoutBoutonDescription),
                                              defaultValue: default(Color),
                                              defaultBindingMode: BindingMode.TwoWay,
                                            propertyChanged: CouleurSelectionChanged);
        public static readonly BindableProperty EstSelectionneProperty = BindableProperty.Create(
                                              propertyName: "EstSelectionne",
                                            returnType: typeof(bool),
                                            declaringType: typeof(CustomStackLayoutBoutonDescription),
                                            defaultValue: false,
                                            defaultBindingMode: BindingMode.TwoWay,
                                          propertyChanged: EstSelectionneChanged);
        #endregion

        #region Binding
        static void CouleurSelectionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = bindable as CustomLabelCritereSelection;
            ctrl.UpdateColorConverter();

            // Reapplies the current selection so a new CouleurSelection shows at once; for
            // example, a selected label whose colour changes repaints with the new colour.
            EstSelectionneChanged(ctrl, null, ctrl.EstSelectionne);
        }

        void UpdateColorConverter()
        {
            BoolToStyleConverter = new BoolToObjectConverter { TrueObject = CouleurSelection, FalseObject = Application.Current.Resources["CouleurFondBoutonDescription"] };
        }

        #endregion

        public Color CouleurSelection
        {
            get { return (Color)GetValue(CouleurSelectionProperty); }
            set { SetValue(CouleurSelectionProperty, value); }
        }

        public bool EstSelectionne
        {
            get { return (bool)GetValue(EstSelectionneProperty); }
            set { SetValue(EstSelectionneProperty, value); }
        }
        static void EstSelectionneChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = bindable as CustomLabelCritereSelection;
            // The result is cast to Color, so the CouleurFondBoutonDescription resource must hold
            // a Color or this cast fails when unselected.
            var style = (Color)ctrl.BoolToStyleConverter.Convert(newValue, null, null, null);
            ctrl.BackgroundColor = style;
        }
        public CustomLabelCritereSelection()
        {
            UpdateColorConverter();
            // A fresh property sits at its default false without firing its callback, so the
            // initial unselected colour is applied by hand here.
            EstSelectionneChanged(this, EstSelectionne, false);
        }
    }
}
