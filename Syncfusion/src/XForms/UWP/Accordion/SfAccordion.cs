/*
 * A UWP control that shows a collection of AccordionItem objects as stacked item views inside a
 * scroll viewer. It keeps those views in step with the Items collection and with the control's own
 * settings. Dependency-property callbacks push animation duration, easing, icon position and
 * expand direction to each existing AccordionItemView, and an ExpandMode change re-applies the
 * expansion rules through FormsAccordion. OnApplyTemplate finds the ItemContainer panel and
 * PART_ScrollViewer and fills the panel once. After that, the CollectionChanged handler inserts,
 * removes, replaces or moves views and renumbers ItemIndex so each item's index matches its
 * position.
 */
namespace Syncfusion.XForms.UWP.Accordion
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Syncfusion.Platform.Mapping;
    using Syncfusion.XForms.Accordion;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Security;
    using Windows.Foundation;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Xamarin.Forms.Internals;

    [SecuritySafeCritical, Preserve(AllMembers = true)]
    internal class SfAccordion : Control, IDisposable
    {
        #region Fields

        /// <summary>
        /// Assigning a new collection hands the old and new values to OnItemsPropertyChanged, which
        /// disposes the old items and moves the CollectionChanged subscription to the new
        /// collection.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<AccordionItem>), typeof(SfAccordion), new PropertyMetadata(new ObservableCollection<AccordionItem>(), (sender, args) =>
        {
            var accordion = sender as SfAccordion;
            if (accordion != null)
            {
                accordion.OnItemsPropertyChanged((ObservableCollection<AccordionItem>)args.OldValue, (ObservableCollection<AccordionItem>)args.NewValue);
            }
        }));

        /// <summary>
        /// The change callback does nothing, so a new spacing value is only stored.
        /// </summary>
        public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register("ItemSpacing", typeof(double), typeof(SfAccordion), new PropertyMetadata(6.0, (sender, args) =>
        {
            return;
        }));

        /// <summary>
        /// Every ExpandMode change reruns UpdateAccordionItemsBasedOnExpandModes with
        /// isExpandModeChanged set to true, so a single already expanded item stays open under the
        /// new mode.
        /// </summary>
        public static readonly DependencyProperty ExpandModeProperty = DependencyProperty.Register("ExpandMode", typeof(ExpandMode), typeof(SfAccordion), new PropertyMetadata(ExpandMode.ZeroOrMore, (sender, args) =>
        {
            var accordion = sender as SfAccordion;
            if (accordion != null)
            {
                accordion.UpdateAccordionItemsBasedOnExpandModes(true);
            }
        }));

        /// <summary>
        /// Like the easing, icon position and direction callbacks, this copies the new value onto
        /// each current item view; views added later get it from UpdateAccordionProperties instead.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register("AnimationDuration", typeof(double), typeof(SfAccordion), new PropertyMetadata(250.0, (sender, args) =>
        {
            var accordion = sender as SfAccordion;
            if (accordion != null)
            {
                accordion.OnAnimationDurationPropertyChanged();
            }
        }));

        public static readonly DependencyProperty AnimationEasingProperty = DependencyProperty.Register("AnimationEasing", typeof(Syncfusion.XForms.Expander.AnimationEasing), typeof(SfAccordion), new PropertyMetadata(Syncfusion.XForms.Expander.AnimationEasing.SinInOut, (sender, args) =>
        {
            var accordion = sender as SfAccordion;
            if (accordion != null)
            {
                accordion.OnAnimationEasingPropertyChanged();
            }
        }));

        /// <summary>
        /// Read only by UpdateAutoScrollToPosition; the change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty AutoScrollPositionProperty = DependencyProperty.Register("AutoScrollPosition", typeof(AutoScrollPosition), typeof(SfAccordion), new PropertyMetadata(AutoScrollPosition.Auto, (sender, args) =>
        {
            return;
        }));

        public static readonly DependencyProperty HeaderIconPositionProperty = DependencyProperty.Register("HeaderIconPosition", typeof(Syncfusion.XForms.Expander.IconPosition), typeof(SfAccordion), new PropertyMetadata(Syncfusion.XForms.Expander.IconPosition.End, (sender, args) =>
        {
            var accordion = sender as SfAccordion;
            if (accordion != null)
            {
                accordion.OnHeaderIconPositionPropertyChanged();
            }
        }));

        internal static readonly DependencyProperty ExpandDirectionProperty = DependencyProperty.Register("ExpandDirection", typeof(Syncfusion.XForms.Expander.ExpandDirection), typeof(SfAccordion), new PropertyMetadata(Syncfusion.XForms.Expander.ExpandDirection.Up, (sender, args) =>
        {
            var accordion = sender as SfAccordion;
            if (accordion != null)
            {
                accordion.OnExpandDirectionPropertyChanged();
            }
        }));
        internal bool IsInInternalChange;
        /// <summary>
        /// Prefix for every item view's AutomationId; the AutomationId setter keeps it non-null so
        /// the concatenation in UpdateAccordionProperties always has a string to start from.
        /// </summary>
        string automationId = string.Empty;
        /// <summary>
        /// Both template parts stay null until OnApplyTemplate runs, so the collection handler
        /// checks itemContainer before touching views and only renumbers items before then.
        /// </summary>
        StackPanel itemContainer;
        ScrollViewer scrollView;
        #endregion

        #region Constructor

        /// <summary>
        /// Setting DefaultStyleKey lets the default template for this type apply;
        /// InitializeAccordion then assigns a fresh Items collection, which subscribes the
        /// collection handler through the Items callback.
        /// </summary>
        public SfAccordion()
        {
            this.DefaultStyleKey = typeof(SfAccordion);
            this.InitializeAccordion();
        }

        #endregion

        #region Public Properties

        public ObservableCollection<AccordionItem> Items
        {
            get { return (ObservableCollection<AccordionItem>)this.GetValue(ItemsProperty); }
            set
            {
                this.SetValue(ItemsProperty, value);
            }
        }

        public double ItemSpacing
        {
            get { return (double)this.GetValue(ItemSpacingProperty); }
            set
            {
                this.SetValue(ItemSpacingProperty, value);
            }
        }

        public ExpandMode ExpandMode
        {
            get { return (ExpandMode)this.GetValue(ExpandModeProperty); }
            set
            {
                this.SetValue(ExpandModeProperty, value);
            }
        }

        public double AnimationDuration
        {
            get { return (double)this.GetValue(AnimationDurationProperty); }
            set
            {
                this.SetValue(AnimationDurationProperty, value);
            }
        }

        public Syncfusion.XForms.Expander.AnimationEasing AnimationEasing
        {
            get { return (Syncfusion.XForms.Expander.AnimationEasing)this.GetValue(AnimationEasingProperty); }
            set
            {
                this.SetValue(AnimationEasingProperty, value);
            }
        }

        public AutoScrollPosition AutoScrollPosition
        {
            get { return (AutoScrollPosition)this.GetValue(AutoScrollPositionProperty); }
            set
            {
                this.SetValue(AutoScrollPositionProperty, value);
            }
        }

        public Syncfusion.XForms.Expander.IconPosition HeaderIconPosition
        {
            get { return (Syncfusion.XForms.Expander.IconPosition)this.GetValue(HeaderIconPositionProperty); }
            set
            {
                this.SetValue(HeaderIconPositionProperty, value);
            }
        }

        internal Syncfusion.XForms.Expander.ExpandDirection ExpandDirection
        {
            get { return (Syncfusion.XForms.Expander.ExpandDirection)this.GetValue(ExpandDirectionProperty); }
            set
            {
                this.SetValue(ExpandDirectionProperty, value);
            }
        }

        /// <summary>
        /// UpdateIsExpandValueBasedOnIndex writes expansion state through this object's Items, so
        /// it must be set before any expand-mode update runs while items exist.
        /// </summary>
        internal Syncfusion.XForms.Accordion.SfAccordion FormsAccordion { get; set; }

        /// <summary>
        /// Set once by AddAccordionItemsIntoView; it stops the item views from being added to the
        /// container a second time and gates AddItemsIntoItemContainer.
        /// </summary>
        internal bool IsViewLoaded { get; set; }

        /// <summary>
        /// The setter stores an empty string in place of null, so the item AutomationId built from
        /// this prefix never starts from a null value.
        /// </summary>
        internal string AutomationId
        {
            get
            {
                return this.automationId;
            }

            set
            {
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
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the disposing path, which disposes the items and detaches them, then tells the
        /// garbage collector not to finalize this object.
        /// </summary>
        [SecuritySafeCritical]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Delegates to the item's own view, so the item must already have an AccordionItemView.
        /// </summary>
        public void BringIntoView(AccordionItem item)
        {
            this.ScrollIntoView(item.AccordionItemView);
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Enforces ExpandMode on the current items. ZeroOrMore and ZeroOrOne share one branch:
        /// when nothing is expanded under ZeroOrMore, item 0 is expanded; when several are
        /// expanded, all but the last are collapsed; when exactly one is expanded and the call is
        /// not from a mode change, that one is collapsed. Under One, item 0 is expanded when none
        /// is. Example: with items 0, 2 and 3 expanded, items 0 and 2 collapse and item 3 stays
        /// open. Other modes change nothing.
        /// </summary>
        internal void UpdateAccordionItemsBasedOnExpandModes(bool isExpandModeChanged)
        {
            if (this.Items.Count == 0)
            {
                return;
            }

            // FindAll keeps Items order, so the last entry is the expanded item with the highest
            // position.
            List<AccordionItem> expandedItems = Items.ToList().FindAll(x => x.IsExpanded);
            switch (this.ExpandMode)
            {
                case ExpandMode.ZeroOrMore:
                case ExpandMode.ZeroOrOne:
                    {
                        if (expandedItems.Count == 0 && this.ExpandMode == ExpandMode.ZeroOrMore)
                        {
                            UpdateIsExpandValueBasedOnIndex(0, true);
                        }
                        else if (expandedItems.Count > 1)
                        {
                            // Stops one short of the end so the last expanded item keeps its
                            // state.
                            for (int i = 0; i < expandedItems.Count - 1; i++)
                            {
                                UpdateIsExpandValueBasedOnIndex(expandedItems[i].ItemIndex, false);
                            }
                        }
                        else if (expandedItems.Count == 1 && !isExpandModeChanged)
                        {
                            UpdateIsExpandValueBasedOnIndex(expandedItems[0].ItemIndex, false);
                        }
                    }

                    break;
                case ExpandMode.One:
                    {
                        if (expandedItems.Count == 0)
                        {
                            UpdateIsExpandValueBasedOnIndex(0, true);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// The index is applied to FormsAccordion.Items, not to this control's Items, so it must be
        /// valid for that collection.
        /// </summary>
        internal void UpdateIsExpandValueBasedOnIndex(int index, bool isExpanded)
        {
            (FormsAccordion.Items[index]).IsExpanded = isExpanded;
        }

        /// <summary>
        /// Auto asks the platform to bring the view into sight with its default scrolling; Top
        /// scrolls so the item's top edge sits at the top of the viewport. Any other value leaves
        /// the scroll position unchanged.
        /// </summary>
        internal void UpdateAutoScrollToPosition(AccordionItemView item)
        {
            AutoScrollPosition position = this.AutoScrollPosition;
            switch (position)
            {
                case AutoScrollPosition.Auto:
                    {
                        this.ScrollIntoView(item);
                        break;
                    }

                case AutoScrollPosition.Top:
                    {
                        // Mapping the item's origin into the scroll content's coordinates gives
                        // its offset from the content top. For example, an item 300 pixels down
                        // yields Y = 300, and ChangeView scrolls vertically to 300 while the null
                        // arguments keep the horizontal offset and zoom.
                        Point relativePoint = item.TransformToVisual(this.scrollView.Content as UIElement).TransformPoint(new Point(0, 0));
                        this.scrollView.ChangeView(null, relativePoint.Y, null);
                        break;
                    }
            }
        }

        internal void ScrollIntoView(AccordionItemView item)
        {
            // StartBringIntoView asks the enclosing scroll viewers to scroll until this element is
            // visible.
            item.StartBringIntoView();
        }

        internal void UpdateItemFlowDirection(AccordionItem item)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Template parts are looked up only when still null, and AddAccordionItemsIntoView does
        /// its work just once, so applying the template again does not duplicate the views.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.itemContainer == null)
            {
                this.itemContainer = this.GetTemplateChild("ItemContainer") as StackPanel;
            }

            if (this.scrollView == null)
            {
                this.scrollView = this.GetTemplateChild("PART_ScrollViewer") as ScrollViewer;
            }

            this.AddAccordionItemsIntoView();
        }

        /// <summary>
        /// Only the disposing path does work. It disposes each item, unsubscribes, clears the
        /// collection, and then sets Items to null. Setting Items to null raises the Items callback
        /// with the cleared collection as the old value, so that second pass disposes nothing.
        /// </summary>
        [SecuritySafeCritical]
        protected void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (this.Items != null)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    this.Items[i].Dispose();
                }

                // The handler is removed before Clear, so the Reset raised by Clear does not reach
                // AccordionItems_CollectionChanged.
                this.Items.CollectionChanged -= AccordionItems_CollectionChanged;
                Items.Clear();
                this.Items = null;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// IsViewLoaded is set before the items are added because AddItemsIntoItemContainer returns
        /// early while it is false. Expansion rules run with isExpandModeChanged set to true so a
        /// single expanded item stays open. The container then goes into the scroll viewer, and the
        /// scroll viewer into this control, each at child position 0.
        /// </summary>
        void AddAccordionItemsIntoView()
        {
            if (this.IsViewLoaded)
            {
                return;
            }

            this.IsViewLoaded = true;
            if (this.Items != null)
            {
                this.AddItemsIntoItemContainer();
                this.UpdateAccordionItemsBasedOnExpandModes(true);
            }

            this.scrollView.AddChildInView(itemContainer, 0);
            this.AddChildInView(scrollView, 0);
        }

        /// <summary>
        /// Appends views in Items order, so each view's child position in the container equals its
        /// item's ItemIndex; the collection handler relies on this when it inserts or moves views
        /// by index.
        /// </summary>
        void AddItemsIntoItemContainer()
        {
            if (!IsViewLoaded)
            {
                return;
            }

            for (int i = 0; i < Items.Count; i++)
            {
                var t = Items[i];
                UpdateAccordionProperties(t);
                UpdateItemFlowDirection(t);
                itemContainer.Children.Add(t.AccordionItemView);
                t = null;
            }
        }

        /// <summary>
        /// Copies the control's settings onto one item view. The AutomationId is the prefix plus
        /// "Item" plus the item's index: with prefix "acc", the item at index 2 gets "accItem2".
        /// Because the index is read here, callers set ItemIndex first.
        /// </summary>
        void UpdateAccordionProperties(AccordionItem accordionItem)
        {
            accordionItem.AccordionItemView.AutomationId = this.AutomationId + "Item" + accordionItem.ItemIndex;
            accordionItem.AccordionItemView.AnimationDuration = this.AnimationDuration;
            accordionItem.AccordionItemView.AnimationEasing = this.AnimationEasing;
            accordionItem.AccordionItemView.ExpandDirection = this.ExpandDirection;
            accordionItem.AccordionItemView.HeaderIconPosition = this.HeaderIconPosition;
            accordionItem.AccordionItemView.ExpandDirection = this.ExpandDirection;
        }

        /// <summary>
        /// Assigning Items here is what attaches the collection handler; the other assignments
        /// repeat the metadata defaults.
        /// </summary>
        void InitializeAccordion()
        {
            this.Items = new ObservableCollection<AccordionItem>();
            this.AnimationDuration = 250;
            this.AnimationEasing = Syncfusion.XForms.Expander.AnimationEasing.SinInOut;
            this.ExpandDirection = Syncfusion.XForms.Expander.ExpandDirection.Up;
            this.AutoScrollPosition = AutoScrollPosition.Auto;
            this.HeaderIconPosition = Syncfusion.XForms.Expander.IconPosition.End;
        }

        /// <summary>
        /// Walks Items in order and passes each item to UpdateAccordionItemPadding.
        /// </summary>
        void OnItemSpacingPropertyChanged()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                this.UpdateAccordionItemPadding(Items[i]);
            }
        }

        void ResetAccordionItemPadding(AccordionItem accordionItem)
        {
        }

        void UpdateAccordionItemPadding(AccordionItem accordionItem)
        {
        }

        void OnAnimationDurationPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.AnimationDuration = this.AnimationDuration;
            }
        }

        void OnAnimationEasingPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.AnimationEasing = AnimationEasing;
            }
        }

        void OnExpandDirectionPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.ExpandDirection = ExpandDirection;
            }
        }

        void OnHeaderIconPositionPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.HeaderIconPosition = HeaderIconPosition;
            }
        }

        /// <summary>
        /// The old items are disposed, and the old collection is unsubscribed before it is cleared
        /// so the clear raises nothing in this control. A null new value leaves no collection
        /// subscribed.
        /// </summary>
        void OnItemsPropertyChanged(ObservableCollection<AccordionItem> oldValue, ObservableCollection<AccordionItem> newValue)
        {
            if (oldValue != null)
            {
                foreach (AccordionItem item in oldValue)
                    item.Dispose();

                oldValue.CollectionChanged -= AccordionItems_CollectionChanged;
                oldValue.Clear();
            }

            if (newValue != null)
            {
                newValue.CollectionChanged += AccordionItems_CollectionChanged;
            }
        }

        /// <summary>
        /// Each case reads only the first entry of NewItems or OldItems, so it handles changes that
        /// affect one item at a time.
        /// </summary>
        void AccordionItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AccordionItem accordionItem;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    accordionItem = e.NewItems[0] as AccordionItem;
                    // Appending at the end: for example, with four items the new one arrives at
                    // index 3, gets ItemIndex 3, and the item at index 2 has its padding updated.
                    if (e.NewStartingIndex == (Items.Count - 1))
                    {
                        accordionItem.ItemIndex = e.NewStartingIndex;
                        if (e.NewStartingIndex - 1 >= 0)
                        {
                            this.UpdateAccordionItemPadding(Items[e.NewStartingIndex - 1]);
                        }
                    }
                    else
                    {
                        // Inserting in the middle: for example, inserting at 1 into three items
                        // makes four; the new item gets ItemIndex 1, and the items now at
                        // positions 2 and 3 go from 1 and 2 to 2 and 3.
                        accordionItem.ItemIndex = e.NewStartingIndex;
                        for (int i = e.NewStartingIndex + 1; i < Items.Count; i++)
                        {
                            ++Items[i].ItemIndex;
                        }
                    }

                    // The view is inserted at its ItemIndex only once the template has supplied
                    // the container; the properties are copied in either case.
                    if (this.itemContainer != null)
                    {
                        this.itemContainer.AddChildInView(accordionItem.AccordionItemView, accordionItem.ItemIndex);
                    }

                    UpdateAccordionProperties(accordionItem);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removal: for example, removing index 1 from four items leaves three; the
                    // items now at positions 1 and 2 drop from ItemIndex 2 and 3 to 1 and 2,
                    // matching their new positions.
                    accordionItem = e.OldItems[0] as AccordionItem;
                    if (this.itemContainer != null)
                    {
                        this.itemContainer.RemoveChildrenInView(accordionItem.AccordionItemView);
                    }

                    for (int i = e.OldStartingIndex; i < Items.Count; i++)
                    {
                        --Items[i].ItemIndex;
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Without a container only the ItemIndex is updated. With one, the old view is
                    // removed and the new view is configured and inserted at the same position.
                    accordionItem = e.OldItems[0] as AccordionItem;
                    if (this.itemContainer != null)
                    {
                        this.itemContainer.RemoveChildrenInView(accordionItem.AccordionItemView);

                        accordionItem = e.NewItems[0] as AccordionItem;
                        this.UpdateAccordionProperties(accordionItem);
                        itemContainer.AddChildInView(accordionItem.AccordionItemView, e.NewStartingIndex);
                    }

                    accordionItem = e.NewItems[0] as AccordionItem;
                    accordionItem.ItemIndex = e.NewStartingIndex;
                    break;
                // Only the container's views are removed; the collection handles its own contents
                // and no ItemIndex values change here.
                case NotifyCollectionChangedAction.Reset:
                    if (this.itemContainer != null)
                    {
                        this.itemContainer.RemoveChildrens();
                    }

                    break;
                // The items between the old and new positions, inclusive, are renumbered to their
                // current positions. For example, moving from 0 to 3 renumbers positions 3, 2, 1
                // and 0. Padding is then adjusted when either end of the move is the last
                // position, and finally the container's child at the old index is moved to the new
                // index.
                case NotifyCollectionChangedAction.Move:
                    {
                        if (e.NewStartingIndex > e.OldStartingIndex)
                        {
                            for (int i = e.NewStartingIndex; i >= e.OldStartingIndex; i--)
                            {
                                Items[i].ItemIndex = i;
                            }
                        }
                        else if (e.NewStartingIndex < e.OldStartingIndex)
                        {
                            for (int i = e.NewStartingIndex; i <= e.OldStartingIndex; i++)
                            {
                                Items[i].ItemIndex = i;
                            }
                        }

                        if (e.OldStartingIndex == (Items.Count - 1))
                        {
                            this.ResetAccordionItemPadding(Items[e.OldStartingIndex]);
                            this.UpdateAccordionItemPadding(Items[e.NewStartingIndex]);
                        }
                        else if (e.NewStartingIndex == (Items.Count - 1))
                        {
                            this.ResetAccordionItemPadding(Items[e.NewStartingIndex]);
                            this.UpdateAccordionItemPadding(Items[e.OldStartingIndex]);
                        }

                        if (this.itemContainer != null)
                        {
                            // The child at the old index is the moved item's view only while
                            // container order matches Items order, which the add, insert and
                            // remove paths keep.
                            var oldItem = itemContainer.Children[e.OldStartingIndex];
                            if (oldItem != null)
                            {
                                itemContainer.Children.RemoveAt(e.OldStartingIndex);
                                itemContainer.AddChildInView(oldItem, e.NewStartingIndex);
                            }
                        }
                    }

                    break;
            }
        }
        #endregion
    }
}
