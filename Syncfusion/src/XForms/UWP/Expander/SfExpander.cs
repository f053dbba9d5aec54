using System;
using System.Security;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace Syncfusion.XForms.UWP.Expander
{
    /// <summary>
    ///  Represents an ContentControl type control that contains header and can be expanded or collapsed to show or hide content.
    /// </summary>
    [TemplateVisualState(Name = "DownDirection", GroupName = "ExpandDirectionStates")]
    [TemplateVisualState(Name = "UpDirection", GroupName = "ExpandDirectionStates")]
    [TemplateVisualState(Name = "None", GroupName = "IconPositionStates")]
    [TemplateVisualState(Name = "Start", GroupName = "IconPositionStates")]
    [TemplateVisualState(Name = "End", GroupName = "IconPositionStates")]
    [TemplateVisualState(Name = "VisibleDown", GroupName = "DisplayModeAndDirectionStates")]
    [TemplateVisualState(Name = "VisibleUp", GroupName = "DisplayModeAndDirectionStates")]
    [TemplateVisualState(Name = "CollapsedDown", GroupName = "DisplayModeAndDirectionStates")]
    [TemplateVisualState(Name = "CollapsedUp", GroupName = "DisplayModeAndDirectionStates")]
    [TemplatePart(Name = "PART_RootGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_ExpanderToggleButton", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "PART_LayoutTransformer", Type = typeof(Grid))]
    [ContentProperty(Name = "Content")]
    internal partial class SfExpander : ContentControl, IDisposable
    {
        /// <summary>
        /// Icon width 36
        /// </summary>
        internal const double IconWidth = 36.0d;

        /// <summary>
        /// Identifies the <see cref="AnimationDuration"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="AnimationDuration"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty AnimationDurationProperty =
            DependencyProperty.Register(
                "AnimationDuration",
                typeof(double),
                typeof(SfExpander),
                new PropertyMetadata(250.0d));

        /// <summary>
        /// Identifies the <see cref="AnimationEasing"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="AnimationEasing"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty AnimationEasingProperty =
            DependencyProperty.Register(
                "AnimationEasing",
                typeof(Syncfusion.XForms.Expander.AnimationEasing),
                typeof(SfExpander),
                new PropertyMetadata(Syncfusion.XForms.Expander.AnimationEasing.Linear));

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="Header"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(SfExpander),
                new PropertyMetadata(null, OnHeaderChanged));

        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="IsExpanded"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(
                "IsExpanded",
                typeof(bool),
                typeof(SfExpander),
                new PropertyMetadata(false, OnIsExpandedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="HeaderIconPosition"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="HeaderIconPosition"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty HeaderIconPositionProperty =
            DependencyProperty.Register(
                nameof(HeaderIconPosition),
                typeof(Syncfusion.XForms.Expander.IconPosition),
                typeof(SfExpander),
                new PropertyMetadata(Syncfusion.XForms.Expander.IconPosition.End, OnHeaderIconPositionChanged));

        /// <summary>
        /// Identifies the <see cref="HeaderBackgroundColor"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="HeaderBackgroundColor"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty HeaderBackgroundColorProperty =
            DependencyProperty.Register(
                "HeaderBackgroundColor",
                typeof(Brush),
                typeof(SfExpander),
                new PropertyMetadata(new SolidColorBrush(Windows.UI.Colors.Transparent)));

        /// <summary>
        /// Identifies the <see cref="IconColor"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="IconColor"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty IconColorProperty =
            DependencyProperty.Register(
                "IconColor",
                typeof(Brush),
                typeof(SfExpander),
                new PropertyMetadata(new SolidColorBrush(Windows.UI.Colors.Transparent)));

        /// <summary>
        /// Identifies the <see cref="ExpandDirection"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="ExpandDirection"/> dependency property.
        /// </returns>
        internal static readonly DependencyProperty ExpandDirectionProperty =
            DependencyProperty.Register(
                "ExpandDirection",
                typeof(Syncfusion.XForms.Expander.ExpandDirection),
                typeof(SfExpander),
                new PropertyMetadata(
                    Syncfusion.XForms.Expander.ExpandDirection.Down,
                    OnExpandDirectionChanged));

        /// <summary>
        /// Identifies the <see cref="AnimationProgress"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="AnimationProgress"/> dependency property.
        /// </returns>
        internal static readonly DependencyProperty AnimationProgressProperty =
            DependencyProperty.Register(
                "AnimationProgress",
                typeof(double),
                typeof(SfExpander),
                new PropertyMetadata(
                    0,
                    OnAnimationProgressChanged));

        private const string DisplayModeAndDirectionStatesGroupStateContent = "DisplayModeAndDirectionStates";
        private const string StateContentVisibleDown = "VisibleDown";
        private const string StateContentVisibleUp = "VisibleUp";
        private const string StateContentCollapsedDown = "CollapsedDown";
        private const string StateContentCollapsedUp = "CollapsedUp";

        private const string ExpanderToggleButtonPart = "PART_ExpanderToggleButton";
        private const string MainContentPart = "PART_MainContent";

        private const string ExpandDirectionGroupStateContent = "ExpandDirectionStates";
        private const string StateContentDownDirection = "DownDirection";
        private const string StateContentUpDirection = "UpDirection";

        private const string IconPositionGroupStateContent = "IconPositionStates";
        private const string IconPositionNone = "None";
        private const string IconPositionStart = "Start";
        private const string IconPositionEnd = "End";
        private const string RootGridPart = "PART_RootGrid";
        private const string LayoutTransformerPart = "PART_LayoutTransformer";
        /// <summary>
        /// The grid that holds the body; its Height is what grows and shrinks, and its Opacity is
        /// what the storyboard animates.
        /// </summary>
        private Grid contentGrid;
        private ContentPresenter contentPresenter;
        private Grid layoutTransformControl;
        private Grid rootGrid;
        /// <summary>
        /// Set once a full measure pass has run, so later calls reuse HeaderSize and ContentSize
        /// instead of measuring the Forms views again.
        /// </summary>
        private bool isCalculated;
        private ToggleButton button;
        private string automationId = string.Empty;
        private const string PartHeaderPresenter = "HeaderPresenter";

        /// <summary>
        /// The header size
        /// </summary>
        internal Size HeaderSize { get; set; } = Size.Empty;

        /// <summary>
        /// The content size
        /// </summary>
        internal Size ContentSize { get; set; } = Size.Empty;

        /// <summary>
        /// The measure size cache
        /// </summary>
        private Size previousSize = Size.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SfExpander" /> class.
        /// </summary>
        public SfExpander()
        {
            // The default template must supply the parts fetched in OnApplyTemplate; missing parts
            // leave those fields null, and most methods then return early.
            this.DefaultStyleKey = typeof(SfExpander);
            this.VerticalContentAlignment = VerticalAlignment.Stretch;
            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Gets or sets the AutomationId of the view measure.
        /// </summary>
        /// <value>The view AutomationId.</value>
        internal string AutomationId
        {
            get
            {
                return this.automationId;
            }

            set
            {
                // A null value is stored as an empty string, so the suffix appended in
                // OnHeaderIconPositionChanged never follows a null.
                if (this.automationId != value)
                {
                    this.automationId = value;
                    if (this.automationId == null)
                    {
                        this.automationId = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view is loaded.
        /// </summary>
        internal bool IsViewLoaded { get; set; }

        /// <summary>
        /// Gets or sets the Xamarin Forms Expander control
        /// </summary>
        /// <value>The forms expander.</value>
        internal Syncfusion.XForms.Expander.SfExpander FormsExpander { get; set; }

        /// <summary>
        /// Gets or Sets Need to Auto Layout
        /// </summary>
        /// <value><c>true</c> if need to auto layout; otherwise, <c>false</c>.</value>
        internal bool NeedtoAutoLayout { get; set; }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Clearing Header raises OnHeaderChanged, which collapses the header presenter when
            // the template is applied.
            if (this.Header != null)
            {
                this.Header = null;
            }

            if (this.Content != null)
            {
                this.Content = null;
            }

            if (this.FormsExpander != null)
            {
                this.FormsExpander = null;
            }
        }

        /// <summary>
        /// Changes the open state.
        /// </summary>
        internal void Header_OnToggle()
        {
            // A toggle during a running animation is ignored, so the height animation cannot be
            // restarted halfway through.
            if (this.IsInAnimation)
            {
                return;
            }

            // Only the shared control is asked here. The local IsExpanded changes only when that
            // control accepts the event and sets its own IsExpanded, so a cancelled event leaves
            // the state alone.
            if (this.IsExpanded)
            {
                this.RaiseCollapsingEvent();
            }
            else
            {
                this.RaiseExpandingEvent();
            }
        }

        /// <summary>
        /// Resets the size cache.
        /// </summary>
        internal void ResetSizeCache()
        {
            // Both fields must be cleared together; if only one is reset, MeasureOverride or
            // GetDesiredSize keeps returning the stale cached size.
            this.previousSize = Size.Empty;
            this.isCalculated = false;
        }

        /// <summary>
        /// Calculates the size of the desired.
        /// </summary>
        /// <param name="expander">The expander.</param>
        /// <param name="availableSize">The available size.</param>
        /// <param name="cansetIsCalculated">Is Calculated size.</param>
        /// <returns>Return the size</returns>
        internal virtual Size CalculateDesiredSize(SfExpander expander, Size availableSize, bool cansetIsCalculated = true)
        {
            // The cached path returns at once, without laying out the Forms views again.
            if (this.isCalculated)
            {
                return new Size(this.GetExpanderWidth(), expander.IsExpanded ? this.HeaderSize.Height + this.ContentSize.Height : this.HeaderSize.Height);
            }
            else
            {
                // When false, the caller wants a one-off measure that leaves the cache open, as
                // during animation from MeasureOverride.
                if (cansetIsCalculated)
                {
                    this.isCalculated = true;
                }
            }

            double width = availableSize.Width;

            var headerRenderer = expander.Header as Xamarin.Forms.Platform.UWP.IVisualElementRenderer;
            var contentRenderer = expander.Content as Xamarin.Forms.Platform.UWP.IVisualElementRenderer;
            double headerWidth = 0.0;
            double availableWidth = 0.0d;

            if (expander.FormsExpander != null)
            {
                // The Forms margins are taken from the width given to both views.
                availableWidth = availableSize.Width - expander.FormsExpander.Margin.Left - expander.FormsExpander.Margin.Right;
            }
            else
            {
                availableWidth = width - this.Padding.Left - this.Padding.Right;
            }

            // With a zero or negative width, the main page width is used instead. This assumes
            // Application.Current.MainPage is set.
            if (availableWidth <= 0)
            {
                availableWidth = Xamarin.Forms.Application.Current.MainPage.Width;
            }

            Xamarin.Forms.Size headerSize = new Xamarin.Forms.Size();
            Xamarin.Forms.Size contentSize = new Xamarin.Forms.Size();

            // The header is given the width minus room for the icon. For example, 400 available
            // with an icon gives 364 to the header; with IconPosition.None it gets the full 400.
            var availableHeight = this.HeaderIconPosition == Syncfusion.XForms.Expander.IconPosition.None ? 0.0d : IconWidth;
            // With auto layout the views are measured with unbounded height, so they report their
            // natural height.
            var contentHeight = this.NeedtoAutoLayout ? double.PositiveInfinity : availableSize.Height;
            if (headerRenderer != null)
            {
                headerSize = headerRenderer.Element.Measure(availableWidth - availableHeight, contentHeight, Xamarin.Forms.MeasureFlags.IncludeMargins).Request;

                // Only with unbounded width and a non-zero measured header does the header keep
                // its own width; otherwise it fills the space next to the icon.
                headerWidth = double.IsInfinity(availableSize.Width) && headerSize.Width != 0 ? headerSize.Width : availableWidth - availableHeight;
                headerRenderer.Element.Layout(new Xamarin.Forms.Rectangle(0, 0, headerWidth, headerSize.Height));
            }

            if (contentRenderer != null)
            {
                // The header height is taken off before the content is measured, unless the two
                // heights truncate to the same integer. This covers unbounded height, because
                // infinity minus a finite number stays infinite.
                var contentHeightAvailable = ((int)contentHeight == (int)headerSize.Height) ? contentHeight : contentHeight - headerSize.Height;
                contentSize = contentRenderer.Element.Measure(availableWidth, contentHeightAvailable, Xamarin.Forms.MeasureFlags.IncludeMargins).Request;

                if (contentSize.Width != 0)
                {
                    width = double.IsInfinity(availableSize.Width) ? contentSize.Width : availableWidth;
                }

                contentRenderer.Element.Layout(new Xamarin.Forms.Rectangle(0, 0, width, contentSize.Height));
            }

            // When an icon is shown, the header is at least 40 high so the icon fits; a header of
            // 24 becomes 40.
            var forcedHeaderHeight = this.HeaderIconPosition == Syncfusion.XForms.Expander.IconPosition.None || headerRenderer == null ? headerSize.Height : Math.Max(headerSize.Height, 40.0);
            // With a bounded height the content stretches to fill what the header leaves. For
            // example, 300 available with a 40 header gives at least 260.
            var forcedContentHeight = double.IsPositiveInfinity(availableSize.Height) || contentRenderer == null ? contentSize.Height : Math.Max(contentSize.Height, availableSize.Height - forcedHeaderHeight);

            // During animation the height is left alone, because UpdateFormsViewOnAnimation drives
            // it from AnimationProgress.
            if (this.contentGrid != null && !this.IsInAnimation)
            {
                this.contentGrid.Height = this.IsExpanded ? forcedContentHeight : 0.0d;
            }

            if (this.layoutTransformControl != null)
            {
                this.layoutTransformControl.Height = forcedHeaderHeight;
            }

            // With unbounded width the result is the wider of the header and content; otherwise it
            // is the available width.
            width = double.IsInfinity(availableSize.Width) ? Math.Max(headerSize.Width, contentSize.Width) : availableWidth;

            // An infinite width is never cached, so the next measure calculates again.
            if (double.IsInfinity(width))
            {
                this.isCalculated = false;
            }

            this.ContentSize = new Size(width, forcedContentHeight);
            this.HeaderSize = new Size(headerWidth, forcedHeaderHeight);

            return new Size(width, expander.IsExpanded ? this.HeaderSize.Height + this.ContentSize.Height : this.HeaderSize.Height);
        }

        /// <summary>
        /// Calculating the desired size
        /// </summary>
        /// <param name="availableSize">Available size of the view</param>
        /// <param name="cansetIsCalculated">if set to <c>true</c> [can set is calculated].</param>
        /// <returns>Returns desired size of the view</returns>
        internal Size GetDesiredSize(Size availableSize, bool cansetIsCalculated = true)
        {
            // An empty HeaderSize or ContentSize forces a fresh calculation even when the flag is
            // set.
            if (!this.isCalculated || this.HeaderSize.IsEmpty || this.ContentSize.IsEmpty)
            {
                this.CalculateDesiredSize(this, availableSize, cansetIsCalculated);
            }

            // Mid-animation the height is interpolated. For example, a 40 header and a 200 body at
            // progress 0.5 gives 140.
            if (this.IsInAnimation)
            {
                return new Size(this.GetExpanderWidth(), this.HeaderSize.Height + (this.ContentSize.Height * this.AnimationProgress));
            }

            return new Size(this.GetExpanderWidth(), this.HeaderSize.Height + (this.IsExpanded ? this.ContentSize.Height : 0.0d));
        }

        /// <summary>
        /// Gets the width of the expander.
        /// </summary>
        /// <returns>Return the width as double</returns>
        internal double GetExpanderWidth()
        {
            if (this.Header != null)
            {
                if (this.HeaderIconPosition != Syncfusion.XForms.Expander.IconPosition.None)
                {
                    // The header was laid out without the icon column, so the icon width is added
                    // back here.
                    return this.HeaderSize.Width + IconWidth;
                }
                else
                {
                    return this.HeaderSize.Width;
                }
            }
            else
            {
                // With no header the width comes from the content alone.
                return this.ContentSize.Width;
            }
        }

        /// <summary>
        /// Updates the display mode or expander direction.
        /// </summary>
        /// <param name="useTransitions">Use transition effect</param>
        internal void UpdateDisplayModeOrExpanderDirection(bool useTransitions = true)
        {
            if (this.contentGrid == null || this.contentPresenter == null)
            {
                return;
            }

            string visualState = null;
            switch (this.ExpandDirection)
            {
                case Syncfusion.XForms.Expander.ExpandDirection.Down:
                    visualState = this.GetDisplayModeVisualState(StateContentCollapsedDown, StateContentVisibleDown);
                    break;
                case Syncfusion.XForms.Expander.ExpandDirection.Up:
                    visualState = this.GetDisplayModeVisualState(StateContentCollapsedUp, StateContentVisibleUp);
                    break;
            }

            // Nothing is animated until a measure pass has filled HeaderSize, because the
            // animation scales ContentSize.
            if (this.HeaderSize.IsEmpty)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(visualState))
            {
                this.IsExpandStateUpdated = true;
                EasingFunctionBase easingFunction = this.GetAnimationEasing();
                // With easing None, or with no transitions, the duration is zero, so the change
                // happens at once.
                double duration = (useTransitions && (this.AnimationEasing != Syncfusion.XForms.Expander.AnimationEasing.None)) ? this.AnimationDuration : 0.0d;

                var translationStoryboard = new Storyboard();
                DoubleAnimation translationAnimation = new DoubleAnimation();

                // Opacity works as a progress value from 0 to 1. The two-way binding below copies
                // it into AnimationProgress, and each change resizes the content grid.
                Storyboard.SetTargetProperty(translationAnimation, "Opacity");

                translationAnimation.EasingFunction = easingFunction;
                // The duration is cut to whole milliseconds.
                translationAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, (int)duration));
                Storyboard.SetTarget(translationAnimation, this.contentGrid);

                this.SetBinding(AnimationProgressProperty, new Windows.UI.Xaml.Data.Binding
                {
                    Path = new PropertyPath("Opacity"),
                    Source = this.contentGrid,
                    Mode = Windows.UI.Xaml.Data.BindingMode.TwoWay
                });

                translationStoryboard.Children.Add(translationAnimation);

                translationStoryboard.Completed += this.TranslationStoryboard_Completed;
                // Only the Down states start the storyboard. Up states are chosen but not animated
                // here.
                if (visualState == StateContentVisibleDown)
                {
                    translationAnimation.From = 0.0d;
                    translationAnimation.To = 1;
                    // IsInAnimation is set only when transitions are used; otherwise the
                    // zero-length storyboard runs while measuring stays normal.
                    this.IsInAnimation = useTransitions;
                    translationStoryboard.Begin();
                }
                else if (visualState == StateContentCollapsedDown)
                {
                    translationAnimation.From = 1;
                    translationAnimation.To = 0.0d;
                    this.IsInAnimation = useTransitions;
                    translationStoryboard.Begin();
                }
            }
        }

        /// <summary>
        /// Update the IconPosition when change it.
        /// </summary>
        /// <param name="useTransitions">Use transition effect</param>
        internal void OnHeaderIconPositionChanged(bool useTransitions = true)
        {
            // Before the template is applied the part is missing, and the call does nothing.
            ToggleButton header = (ToggleButton)this.GetTemplateChild(ExpanderToggleButtonPart);
            if (header == null)
            {
                return;
            }

            if (this.HeaderIconPosition == Syncfusion.XForms.Expander.IconPosition.Start)
            {
                VisualStateManager.GoToState(header, IconPositionStart, useTransitions);
            }
            else if (this.HeaderIconPosition == Syncfusion.XForms.Expander.IconPosition.End)
            {
                VisualStateManager.GoToState(header, IconPositionEnd, useTransitions);
            }
            else
            {
                VisualStateManager.GoToState(header, IconPositionNone, useTransitions);
            }

            // This assumes the button field is already set by OnApplyTemplate, because the
            // header's template is applied inside the expander's.
            this.button.SetValue(AutomationProperties.AutomationIdProperty, this.AutomationId + " ExpandIcon");
        }

        /// <summary>
        /// Raises the in the expanding state, notifying any listening clients that the Expanding event is about to be handled.
        /// </summary>
        /// <returns>Returns status that whether the expand event has actioned or not.</returns>
        [SecuritySafeCritical]
        protected internal virtual bool RaiseExpandingEvent()
        {
            // The shared control decides. Only when it returns true does IsExpanded flip there,
            // and that change reaches this control's IsExpanded.
            if (this.FormsExpander != null && this.FormsExpander.RaiseExpandingEvent())
            {
                this.FormsExpander.IsExpanded = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises in the expanded state, notifying any listening clients that the Expanded event is about to be handled.
        /// </summary>
        [SecurityCritical]
        protected internal virtual void RaiseExpandedEvent()
        {
            if (this.FormsExpander != null)
            {
                this.FormsExpander.RaiseExpandedEvent();
            }
        }

        /// <summary>
        /// Raises the in the collapsing state, notifying any listening clients that the Collapsing event is about to be handled.
        /// </summary>
        /// <returns>Returns status that whether the collapse event has actioned or not.</returns>
        [SecuritySafeCritical]
        protected internal virtual bool RaiseCollapsingEvent()
        {
            if (this.FormsExpander != null && this.FormsExpander.RaiseCollapsingEvent())
            {
                this.FormsExpander.IsExpanded = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises in the collapsed state, notifying any listening clients that the Collapsed event is about to be handled.
        /// </summary>
        [SecurityCritical]
        protected internal virtual void RaiseCollapsedEvent()
        {
            if (this.FormsExpander != null)
            {
                this.FormsExpander.RaiseCollapsedEvent();
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize = new Size();
            // During animation, or with nothing to show, the interpolated size is used. The whole
            // available size is used only when a Forms expander exists and the height is bounded.
            if (this.IsInAnimation || (this.Header == null && this.Content == null))
            {
                desiredSize = this.FormsExpander == null || double.IsInfinity(availableSize.Height) ? this.GetDesiredSize(availableSize, false) : availableSize;
            }
            else
            {
                // The first measure after the sizes are known applies the current expand state
                // without a transition, so the initial layout does not animate.
                if (!this.IsExpandStateUpdated)
                {
                    if (!this.HeaderSize.IsEmpty)
                    {
                        this.UpdateDisplayModeOrExpanderDirection(false);
                        this.IsExpandStateUpdated = true;
                    }
                }

                // For a repeat of the same size, the cache is read with unbounded height so the
                // result is the natural height, not the offered one.
                if (this.previousSize.Equals(availableSize))
                {
                    desiredSize = this.GetDesiredSize(new Size(availableSize.Width, double.PositiveInfinity));
                }
                else
                {
                    this.previousSize = availableSize;

                    // Sizes are measured again only for auto layout, a missing Forms control, or
                    // empty sizes; otherwise the offered size is taken as it is.
                    if (this.NeedtoAutoLayout || this.FormsExpander == null || this.HeaderSize.IsEmpty || this.ContentSize.IsEmpty)
                    {
                        this.ResetSizeCache();
                        desiredSize = this.CalculateDesiredSize(this, availableSize);
                    }
                    else
                    {
                        desiredSize = availableSize;
                    }
                }
            }

            // The base measure still runs so the template children get measured, but its result is
            // not used.
            base.MeasureOverride(availableSize);

            return desiredSize;
        }

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.button = (ToggleButton)this.GetTemplateChild(ExpanderToggleButtonPart);
            this.contentGrid = (Grid)this.GetTemplateChild(MainContentPart);
            this.contentPresenter = (ContentPresenter)this.GetTemplateChild("ContentPresenter");
            this.layoutTransformControl = (Grid)this.GetTemplateChild(LayoutTransformerPart);
            this.rootGrid = (Grid)this.GetTemplateChild(RootGridPart);
            // The order matters: the header visibility is set first, then the direction and expand
            // states are applied without transitions.
            this.SetHeaderVisibility();
            this.OnExpandDirectionChanged(false);
            this.OnDisplayModeOrIsExpandedChanged(false);
        }

        /// <summary>
        /// Expand the control.
        /// </summary>
        private void ExpandControl()
        {
            this.OnDisplayModeOrIsExpandedChanged(true);
        }

        /// <summary>
        /// Collapse the control.
        /// </summary>
        private void CollapseControl()
        {
            this.OnDisplayModeOrIsExpandedChanged(true);
        }

        /// <summary>
        /// Update the ExpandDirection when change it.
        /// </summary>
        /// <param name="useTransitions">Use transition effect</param>
        private void OnExpandDirectionChanged(bool useTransitions = true)
        {
            ToggleButton button = (ToggleButton)this.GetTemplateChild(ExpanderToggleButtonPart);
            if (button == null)
            {
                return;
            }

            this.UpdateDisplayModeOrExpanderDirection(useTransitions);

            switch (this.ExpandDirection)
            {
                case Syncfusion.XForms.Expander.ExpandDirection.Down:
                    VisualStateManager.GoToState(button, StateContentDownDirection, useTransitions);
                    break;
                case Syncfusion.XForms.Expander.ExpandDirection.Up:
                    VisualStateManager.GoToState(button, StateContentUpDirection, useTransitions);
                    break;
            }

            // The button goes through Normal and then back to Checked, so the checked look is
            // restored after the direction state change.
            VisualStateManager.GoToState(button, "Normal", true);
            if (button.IsChecked.HasValue)
            {
                if (button.IsChecked.Value)
                {
                    VisualStateManager.GoToState(button, "Checked", true);
                }
            }
        }

        /// <summary>
        /// Update the DisplayMode when change it.
        /// </summary>
        /// <param name="useTransitions">Use transition effect</param>
        private void OnDisplayModeOrIsExpandedChanged(bool useTransitions = true)
        {
            this.UpdateDisplayModeOrExpanderDirection(useTransitions);
        }

        /// <summary>
        /// Get the EasingFunctionBase for animation.
        /// </summary>
        /// <returns>Returns easing function</returns>
        private EasingFunctionBase GetAnimationEasing()
        {
            switch (this.AnimationEasing)
            {
                case Syncfusion.XForms.Expander.AnimationEasing.EaseIn:
                    return new SineEase() { EasingMode = EasingMode.EaseIn };
                case Syncfusion.XForms.Expander.AnimationEasing.EaseOut:
                    return new SineEase() { EasingMode = EasingMode.EaseOut };
                case Syncfusion.XForms.Expander.AnimationEasing.EaseInOut:
                    return new SineEase() { EasingMode = EasingMode.EaseInOut };
            }

            // Linear and None give no easing function, so the animation is linear.
            return null;
        }

        /// <summary>
        /// Get the visual state of DisplayMode.
        /// </summary>
        /// <param name="collapsedState">Collapsed state</param>
        /// <param name="visibleState">Visible state</param>
        /// <returns>Returns visual state string</returns>
        private string GetDisplayModeVisualState(string collapsedState, string visibleState)
        {
            if (!this.IsExpanded)
            {
                return collapsedState;
            }

            return visibleState;
        }

        /// <summary>
        /// Gets or sets a value indicating how to position header icon.
        /// </summary>
        /// <value>
        /// The HeaderIconPosition specifies whether the header icon will be positioned in start or end. The HeaderIconPosition enables positioning the icon in start or end,or None.
        /// </value>
        public Syncfusion.XForms.Expander.IconPosition HeaderIconPosition
        {
            get
            {
                return (Syncfusion.XForms.Expander.IconPosition)this.GetValue(HeaderIconPositionProperty);
            }

            set
            {
                this.SetValue(HeaderIconPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is currently displayed in an animation.
        /// </summary>
        internal bool IsInAnimation { get; set; }

        /// <summary>
        /// Gets or sets the duration, in milliseconds, of the expand/collapse animation.
        /// </summary>
        /// <value>
        /// The duration, in milliseconds, of expand/collapse animation.
        /// </value>
        public double AnimationDuration
        {
            get
            {
                return (double)this.GetValue(AnimationDurationProperty);
            }

            set
            {
                this.SetValue(AnimationDurationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the animation easing type.
        /// </summary>
        /// <value>
        /// The animation easing enumeration value. The default is <see cref="Syncfusion.XForms.Expander.AnimationEasing.Linear"/>.
        /// </value>
        public Syncfusion.XForms.Expander.AnimationEasing AnimationEasing
        {
            get
            {
                return (Syncfusion.XForms.Expander.AnimationEasing)this.GetValue(AnimationEasingProperty);
            }

            set
            {
                this.SetValue(AnimationEasingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>
        /// The object value that specifies the header UI.
        /// </value>
        public object Header
        {
            get
            {
                return this.GetValue(HeaderProperty);
            }

            set
            {
                this.SetValue(HeaderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [IsExpanded].
        /// </summary>
        ///<value>
        ///The Boolean value that specifies whether the expander is expanded or collapsed.
        ///</value>
        public bool IsExpanded
        {
            get
            {
                return (bool)this.GetValue(IsExpandedProperty);
            }

            set
            {
                this.SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the Expander Background Color except Header Part.
        /// </summary>
        /// <value>
        /// The value of type <see cref="T:Windows.UI.Xaml.Media.Brush" /> that indicates the Expander Background Color.
        /// </value>
        public Brush HeaderBackgroundColor
        {
            get
            {
                return (Brush)this.GetValue(HeaderBackgroundColorProperty);
            }

            set
            {
                this.SetValue(HeaderBackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the toggle icon.
        /// </summary>
        /// <value>
        /// The value of type <see cref="T:Windows.UI.Xaml.Media.Brush" /> that indicates the Icon Color.
        /// </value>
        public Brush IconColor
        {
            get
            {
                return (Brush)this.GetValue(IconColorProperty);
            }

            set
            {
                this.SetValue(IconColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the overall content should expand up or down.
        /// </summary>
        /// <returns>
        /// The ExpandDirection. The default is Down.
        /// </returns>
        internal Syncfusion.XForms.Expander.ExpandDirection ExpandDirection
        {
            get
            {
                return (Syncfusion.XForms.Expander.ExpandDirection)this.GetValue(ExpandDirectionProperty);
            }

            set
            {
                this.SetValue(ExpandDirectionProperty, value);
            }
        }

        /// <summary>
        /// Gets or Sets the AnimationProgress of SfExpander.
        /// </summary>
        internal double AnimationProgress
        {
            get
            {
                return (double)this.GetValue(AnimationProgressProperty);
            }

            set
            {
                this.SetValue(AnimationProgressProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the expand state has been updated.
        /// </summary>
        internal bool IsExpandStateUpdated { get; set; }

        /// <summary>
        /// Render the view on animation.
        /// </summary>
        internal virtual void UpdateFormsViewOnAnimation()
        {
            this.contentGrid.Height = this.ContentSize.Height * this.AnimationProgress;

            if (this.FormsExpander != null)
            {
                this.FormsExpander.InvalidateFormsView();
            }
        }

        /// <summary>
        /// Called when header changed
        /// </summary>
        /// <param name="oldValue">The old header value</param>
        /// <param name="newValue">The new header value</param>
        protected virtual void OnHeaderChanged(object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Called when the IsExpandedProperty changed.
        /// </summary>
        /// <param name="d">Dependency object</param>
        /// <param name="e">new and old state of the IsExpanded</param>
        private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var expander = d as SfExpander;
            var newValue = (bool)e.NewValue;

            // The two values are boxed, so this compares references and does not stop equal
            // values. The DependencyProperty system already skips unchanged values.
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            if (newValue == true)
            {
                expander.ExpandControl();
            }
            else
            {
                expander.CollapseControl();
            }
        }

        /// <summary>
        /// Called when the ExpandDirectionProperty changed.
        /// </summary>
        /// <param name="d">Dependency object</param>
        /// <param name="e">new and old state of the ExpandDirection</param>
        private static void OnExpandDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as SfExpander;
            var oldValue = (Syncfusion.XForms.Expander.ExpandDirection)e.OldValue;
            var newValue = (Syncfusion.XForms.Expander.ExpandDirection)e.NewValue;

            if (oldValue != newValue)
            {
                control.OnExpandDirectionChanged(true);
            }
        }

        /// <summary>
        /// Called when the HeaderIconPositionProperty changed.
        /// </summary>
        /// <param name="d">Dependency object</param>
        /// <param name="e">new and old state of the HeaderIconPosition</param>
        private static void OnHeaderIconPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as SfExpander;
            if (e.NewValue != e.OldValue)
            {
                // Icon changes are applied without transitions.
                control.OnHeaderIconPositionChanged(false);
            }
        }

        /// <summary>
        /// Called when the HeaderProperty changed.
        /// </summary>
        /// <param name="d">Dependency object</param>
        /// <param name="e">new and old state of the Header</param>
        private static void OnHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SfExpander)d;
            control.SetHeaderVisibility();
            control.OnHeaderChanged(e.OldValue, e.NewValue);
        }

        /// <summary>
        /// Called when the AnimationProgressProperty changed.
        /// </summary>
        /// <param name="d">Dependency object</param>
        /// <param name="e">new and old state of the AnimationProgress</param>
        private static void OnAnimationProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as SfExpander;
            control.UpdateFormsViewOnAnimation();
        }

        /// <summary>
        /// Sets the header visibility.
        /// </summary>
        private void SetHeaderVisibility()
        {
            // Before the template is applied, GetTemplateChild returns null and nothing changes.
            if (this.GetTemplateChild(PartHeaderPresenter) is FrameworkElement)
            {
                (this.GetTemplateChild(PartHeaderPresenter) as FrameworkElement).Visibility = this.Header != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
