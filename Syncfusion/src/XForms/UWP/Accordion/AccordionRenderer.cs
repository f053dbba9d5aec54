/*
 * Renders a cross-platform accordion view on UWP by building a native accordion, copying the
 * shared control's settings onto it, and keeping the two in step afterwards. OnElementChanged
 * creates the native control and converts each shared item into a native item through
 * ConvertFormsToNativeAccordionItems and UpdateNativeAccordionItemProperties, which also subscribe
 * to each item's PropertyChanged. Later changes arrive by three routes: element property changes
 * go to MapAccordionProperties, collection changes go to AccordionItems_CollectionChanged, and
 * per-item changes go to AccordionItem_PropertyChanged, which finds the native item at the same
 * index. Native items are kept in the same order as the shared Items collection so that these
 * index lookups line up. When DynamicSizeMode includes Header or Content, the views'
 * MeasureInvalidated events are forwarded to the native item, and Dispose removes those
 * subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms.Platform.UWP;
using Syncfusion.XForms.Accordion;
using Syncfusion.Platform.Mapping;
using Xamarin.Forms;
using System.ComponentModel;

namespace Syncfusion.XForms.UWP.Accordion
{
    /// <summary>
    /// PreserveAttribute with AllMembers = true tells the Xamarin linker to keep every member of
    /// this renderer, including handlers that are only reached through event subscriptions.
    /// </summary>
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    internal class AccordionRenderer : ViewRenderer<Syncfusion.XForms.Accordion.SfAccordion, SfAccordion>
    {
        /// <summary>
        ///  Intialization of custom class
        /// </summary>
        [System.Security.SecurityCritical]
        public AccordionRenderer()
        {            
        }
        protected IVisual ActualVisual  = VisualMarker.Default;
        /// <summary>
        /// Remembers which collection currently has AccordionItems_CollectionChanged attached, so
        /// the handler can still be removed after Element.Items has been replaced with a new
        /// collection.
        /// </summary>
        private ObservableCollection<Syncfusion.XForms.Accordion.AccordionItem> subscribedItems;
        [System.Security.SecurityCritical]
        internal SfAccordion GetNativeAccordion(Syncfusion.XForms.Accordion.SfAccordion formsAccordion)
        {
            // Each call creates a fresh native accordion that keeps a back-reference to the shared
            // control through FormsAccordion.
            return new SfAccordion() { FormsAccordion = formsAccordion };
        }

        /// <summary>
        /// Override for on element changed
        /// </summary>
        /// <param name="e"></param>
        [System.Security.SecuritySafeCritical] 
        protected override void OnElementChanged(ElementChangedEventArgs<Syncfusion.XForms.Accordion.SfAccordion> e)
        {
            base.OnElementChanged(e);
            // A renderer that is moved to a different element must stop listening to the previous
            // element's collection, or edits to that list would still change this native control.
            if (e.OldElement != null && e.OldElement.Items!=null)
            {
                e.OldElement.Items.CollectionChanged -= AccordionItems_CollectionChanged;
            }
            if (e.NewElement != null)
            {
                var accordionUWP = GetNativeAccordion(e.NewElement);
                SetNativeControl(accordionUWP);
                accordionUWP.ItemSpacing = Element.ItemSpacing;
                accordionUWP.ExpandMode = Element.ExpandMode;
                accordionUWP.AnimationDuration = Element.AnimationDuration;
                accordionUWP.AnimationEasing = Element.AnimationEasing;
                accordionUWP.AutoScrollPosition = Element.AutoScrollPosition;
                accordionUWP.ExpandDirection = Element.ExpandDirection;
                accordionUWP.HeaderIconPosition = Element.HeaderIconPosition;
                // Gives the shared control a handle to its native counterpart through
                // NativeObject.
                Element.NativeObject = accordionUWP;
                accordionUWP.Items = ConvertFormsToNativeAccordionItems(Element.Items);
                // The subscription is added after the initial conversion, so the starting items
                // are not processed twice, and it is recorded in subscribedItems for
                // MapAccordionProperties.
                e.NewElement.Items.CollectionChanged += AccordionItems_CollectionChanged;
                subscribedItems = e.NewElement.Items;
            }
        }

        /// <summary>
        /// Override for On Element Property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Security.SecuritySafeCritical] 
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Property changes can still arrive while the renderer is detached or before
            // SetNativeControl has run, so they are ignored until both sides exist.
            if (this.Element == null || this.Control == null)
                return;

            MapAccordionProperties(e.PropertyName);
        }

        /// <summary>
        /// Dispose renderer controls
        /// </summary>
        /// <param name="disposing"></param>
        [System.Security.SecurityCritical]
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases subscriptions; the finalizer path does nothing
            // here.
            if (!disposing)
                return;
            if (Element != null && Element.Items != null)
            {
                // Shared item i is paired with native item i, which relies on both collections
                // having the same order and length.
                for (int i = 0; i < Element.Items.Count; i++)
                {
                    var item = Element.Items[i];
                    item.PropertyChanged -= AccordionItem_PropertyChanged;
                    var nativeItem = Control.Items[i];
                    // UnWireMeasureInvalidatedEvent also checks DynamicSizeMode, so a view that
                    // was never wired is skipped.
                    if (item.Header != null)
                        UnWireMeasureInvalidatedEvent(true, nativeItem);
                    if (item.Content != null)
                        UnWireMeasureInvalidatedEvent(false, nativeItem);
                }
                Element.Items.CollectionChanged -= AccordionItems_CollectionChanged;
            }
            if(Control != null)
                Control.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Notify collection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Security.SecuritySafeCritical] 
        void AccordionItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection edits made while the renderer is detached are dropped, because no native
            // list exists to mirror them.
            if (Control == null || Element==null)
            {
                return;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first entry of NewItems is converted, so each Add notification is
                    // handled as a single item.
                    var addedItem = e.NewItems[0] as Syncfusion.XForms.Accordion.AccordionItem;
                    var nativeItem = new AccordionItem(Control);
                    nativeItem.FormsAccordionItem = addedItem;
                    UpdateNativeAccordionItemProperties(nativeItem, addedItem);
                    // The shared list already contains the new item at this point. For example,
                    // adding to two items gives Count 3; NewStartingIndex 2 appends, while
                    // NewStartingIndex 0 inserts at the front.
                    if (e.NewStartingIndex == Element.Items.Count - 1)
                        Control.Items.Add(nativeItem);
                    else
                        Control.Items.Insert(e.NewStartingIndex, nativeItem);
                    // The subscription lets later edits to this item reach its native counterpart
                    // through AccordionItem_PropertyChanged.
                    addedItem.PropertyChanged += AccordionItem_PropertyChanged;
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // One native item is removed at OldStartingIndex, which mirrors the single
                    // shared item that was removed.
                    Control.Items.RemoveAt(e.OldStartingIndex);
                    foreach (Syncfusion.XForms.Accordion.AccordionItem item in e.OldItems)
                    {
                        item.PropertyChanged -= AccordionItem_PropertyChanged;
                        // Clearing Parent undoes the Parent assignment made in
                        // UpdateNativeAccordionItemProperties.
                        item.Parent = null;
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    var oldAccordionItem = e.OldItems[0] as Syncfusion.XForms.Accordion.AccordionItem;
                    if (oldAccordionItem != null)
                    {
                        oldAccordionItem.PropertyChanged -= AccordionItem_PropertyChanged;
                        oldAccordionItem.Parent = null;
                        // The native item is removed only when the notification gives a valid
                        // index; the replacement is then inserted at NewStartingIndex, in its
                        // place.
                        if (e.OldStartingIndex >= 0)
                        {
                            Control.Items.RemoveAt(e.OldStartingIndex);
                        }
                    }

                    var newAccordionItem = e.NewItems[0] as Syncfusion.XForms.Accordion.AccordionItem;
                    if (newAccordionItem != null)
                    {
                        var nativeItem1 = new AccordionItem(Control);
                        nativeItem1.FormsAccordionItem = newAccordionItem;
                        UpdateNativeAccordionItemProperties(nativeItem1, newAccordionItem);
                        Control.Items.Insert(e.NewStartingIndex, nativeItem1);
                        newAccordionItem.PropertyChanged += AccordionItem_PropertyChanged;
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A Reset from ObservableCollection.Clear supplies no OldItems, so the shared
                    // items are reached through each native item's FormsAccordionItem
                    // back-reference before the native list is cleared.
                    if(Control != null && Control.Items!=null)
                    {
                        foreach (var control in Control.Items)
                        {
                            if (control.FormsAccordionItem != null)
                            {
                                control.FormsAccordionItem.PropertyChanged -= AccordionItem_PropertyChanged;
                                control.FormsAccordionItem.Parent = null;
                            }
                        }
                        Control.Items.Clear();
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    // Only the native order changes; the item's views and subscriptions stay the
                    // same.
                    Control.Items.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
            }
        }


        /// <summary>
        /// Invokes when the expander, header and icon properties are set
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Security.SecuritySafeCritical] 
        void AccordionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var formsAccordionItem = sender as Syncfusion.XForms.Accordion.AccordionItem;
            // When the renderer is detached, the handler removes itself from the item that raised
            // the event.
            if (Element == null)
            {
                formsAccordionItem.PropertyChanged -= AccordionItem_PropertyChanged;
                return;
            }
            // The item's position in Element.Items selects the native item. A result of -1 means
            // the item left the collection, for example through a replaced Items collection, so
            // its handler detaches on that item's next change.
            var index = Element.Items.IndexOf(formsAccordionItem);
            if (index < 0)
            {
                formsAccordionItem.PropertyChanged -= AccordionItem_PropertyChanged;
                return;
            }
            if (Control != null && Control.Items!=null)
            UpdateNativeAccordionItemProperty(e.PropertyName, formsAccordionItem, Control.Items[index]);
        }


        /// <summary>
        /// Maps the accordion properties
        /// </summary>
        /// <param name="propertyName"></param>
        void MapAccordionProperties(string propertyName)
        {
            // Assigning a new Items collection rebuilds every native item and moves the
            // collection-change handler to the new collection.
            if (propertyName == "Items")
            {
                // subscribedItems is used instead of Element.Items because Element.Items already
                // refers to the new collection at this point.
                if (subscribedItems != null)
                    subscribedItems.CollectionChanged -= AccordionItems_CollectionChanged;
                // All native items are rebuilt from the new collection rather than updated one by
                // one.
                Control.Items = ConvertFormsToNativeAccordionItems(Element.Items);
                subscribedItems = Element.Items;
                if (subscribedItems != null)
                    subscribedItems.CollectionChanged += AccordionItems_CollectionChanged;
            }
            else if (propertyName == "ItemSpacing")
                Control.ItemSpacing = Element.ItemSpacing;
            else if (propertyName == "ExpandMode")
                Control.ExpandMode = Element.ExpandMode;
            else if (propertyName == "AnimationDuration")
                Control.AnimationDuration = Element.AnimationDuration;
            else if (propertyName == "AnimationEasing")
                Control.AnimationEasing = Element.AnimationEasing;
            else if (propertyName == "AutoScrollPosition")
                Control.AutoScrollPosition = Element.AutoScrollPosition;
            else if (propertyName == "ExpandDirection")
                Control.ExpandDirection = Element.ExpandDirection;
            else if (propertyName == "HeaderIconPosition")
                Control.HeaderIconPosition = Element.HeaderIconPosition;
            else if (propertyName == "AutomationId")
                Control.AutomationId = Element.AutomationId;
        }

        /// <summary>
        /// Convert the Forms AccordionItems to native AccordionItems
        /// </summary>
        /// <param name="accordionItems"></param>
        /// <returns></returns>
        ObservableCollection<AccordionItem> ConvertFormsToNativeAccordionItems(ObservableCollection<Syncfusion.XForms.Accordion.AccordionItem> accordionItems)
        {
            // A collection is always returned, empty when the input is null or the renderer is not
            // attached, so callers can assign the result directly.
            var accordionItemsCollection = new ObservableCollection<AccordionItem>();
            if (accordionItems != null && Control != null && Element!=null)
            {
                for (int i = 0; i < accordionItems.Count; i++)
                {
                    var nativeItem = new AccordionItem(Control);
                    var accordionItem = accordionItems[i];
                    // ItemIndex records the item's position at the time of conversion.
                    nativeItem.ItemIndex = i;
                    nativeItem.FormsAccordionItem = accordionItem;
                    UpdateNativeAccordionItemProperties(nativeItem, accordionItem);
                    // Subscribed after the native item is filled in, so edits from this point on
                    // are forwarded.
                    accordionItem.PropertyChanged += AccordionItem_PropertyChanged;
                    accordionItemsCollection.Add(nativeItem);
                }
            }
            return accordionItemsCollection;
        }

        void UpdateNativeAccordionItemProperty(string propertyName, Syncfusion.XForms.Accordion.AccordionItem formsaccordionItem, AccordionItem nativeAccordionItem)
        {
            // Per-item updates are ignored while the renderer is detached.
            if (Control == null || Element==null)
                return;
            if (propertyName == "IsExpanded")
            {
                // Assigning only when the values differ keeps a state that the native item already
                // holds from being applied to it again.
                if (nativeAccordionItem.IsExpanded != formsaccordionItem.IsExpanded)
                nativeAccordionItem.IsExpanded = formsaccordionItem.IsExpanded;
            }
            else if (propertyName == "HeaderBackgroundColor")
                nativeAccordionItem.HeaderBackgroundColor = formsaccordionItem.HeaderBackgroundColor.GetNativePlatformColor();
            else if (propertyName == "IconColor")
                nativeAccordionItem.IconColor = formsaccordionItem.IconColor.GetNativePlatformColor();
            else if (propertyName == "Header")
            {
                // By the time this change is raised, formsaccordionItem.Header already holds the
                // new view, so the old view can only be reached through the existing native
                // renderer's Element to detach its MeasureInvalidated handler.
                if (nativeAccordionItem.Header != null && (Element.DynamicSizeMode & DynamicSizeMode.Header) == DynamicSizeMode.Header)
                {
                    var nativeeMeasureControl = nativeAccordionItem.Header as IVisualElementRenderer;
                        if (nativeeMeasureControl != null && nativeeMeasureControl.Element != null)
                            nativeeMeasureControl.Element.MeasureInvalidated -= nativeAccordionItem.Element_MeasureInvalidated;
                }
         

                nativeAccordionItem.Header = (CodeSharingHelper.CreateNativeView(formsaccordionItem.Header, Element, formsaccordionItem.BindingContext));
                WireMeasureInvalidatedEvent(true, nativeAccordionItem);

            }
            else if (propertyName == "Content")
            {
                // Same approach as for Header: the old content view is reached through its native
                // renderer, because the shared property already points to the new view.
                if (nativeAccordionItem.Content != null && (Element.DynamicSizeMode & DynamicSizeMode.Content) == DynamicSizeMode.Content)
                {
                    var nativeMeasureContentControl = nativeAccordionItem.Content as IVisualElementRenderer;
                    if (nativeMeasureContentControl != null && nativeMeasureContentControl.Element != null)
                        nativeMeasureContentControl.Element.MeasureInvalidated -= nativeAccordionItem.Element_MeasureInvalidated;
                
                }
                // The native content view is rebuilt, and then MeasureInvalidated is wired on the
                // new shared content view.
                nativeAccordionItem.Content = (CodeSharingHelper.CreateNativeView(formsaccordionItem.Content, Element, formsaccordionItem.BindingContext));
                WireMeasureInvalidatedEvent(false, nativeAccordionItem);
            }
        }

        /// <summary>
        /// Update the accordion item properties
        /// </summary>
        /// <param name="accordionItem"></param>
        /// <param name="formsaccordionItem"></param>
        void UpdateNativeAccordionItemProperties(AccordionItem accordionItem, Syncfusion.XForms.Accordion.AccordionItem formsaccordionItem)
        {
            // Callers must set FormsAccordionItem on the native item before calling this method,
            // because WireMeasureInvalidatedEvent reads the views from that back-reference.
            if (Control == null || Element == null || formsaccordionItem == null || accordionItem == null)
                return;
            // Setting Parent to the accordion places the item in the element tree; the Remove,
            // Replace and Reset handlers clear it again.
            formsaccordionItem.Parent = Element;
            Control.AutomationId = Element.AutomationId;
            // The header and content views receive the item's BindingContext before their native
            // views are created, so bindings resolve against the item.
            if (formsaccordionItem.Header != null)
                formsaccordionItem.Header.BindingContext = formsaccordionItem.BindingContext;
            if (formsaccordionItem.Content != null)
                formsaccordionItem.Content.BindingContext = formsaccordionItem.BindingContext;
            accordionItem.Header = (CodeSharingHelper.CreateNativeView(formsaccordionItem.Header, Element, formsaccordionItem.BindingContext));
            accordionItem.Content = (CodeSharingHelper.CreateNativeView(formsaccordionItem.Content, Element, formsaccordionItem.BindingContext));
            // Wiring comes after the views are assigned; whether it applies depends on the
            // DynamicSizeMode flags.
            WireMeasureInvalidatedEvent(true, accordionItem);
            WireMeasureInvalidatedEvent(false, accordionItem);
            // State and colors are copied after the views exist; the colors are converted to the
            // native platform color type.
            accordionItem.IsExpanded = formsaccordionItem.IsExpanded;
            accordionItem.HeaderBackgroundColor = formsaccordionItem.HeaderBackgroundColor.GetNativePlatformColor();
            accordionItem.IconColor = formsaccordionItem.IconColor.GetNativePlatformColor();
        }

        /// <summary>
        /// Subscribes the native item to size changes of the shared header or content view. For
        /// example, with DynamicSizeMode set to Header only, header changes are forwarded and
        /// content changes are not.
        /// </summary>
        void WireMeasureInvalidatedEvent(bool isHeader,AccordionItem nativeAccordionItem)
        {
            var item = nativeAccordionItem.FormsAccordionItem;
            if (isHeader && item.Header != null && (Element.DynamicSizeMode & DynamicSizeMode.Header) == DynamicSizeMode.Header)
                item.Header.MeasureInvalidated += nativeAccordionItem.Element_MeasureInvalidated;
            if (!isHeader && item.Content != null && (Element.DynamicSizeMode & DynamicSizeMode.Content) == DynamicSizeMode.Content)
                item.Content.MeasureInvalidated += nativeAccordionItem.Element_MeasureInvalidated;
        }

        /// <summary>
        /// Applies the same flag and null checks as WireMeasureInvalidatedEvent, and detaches the
        /// handlers that method attached.
        /// </summary>
        void UnWireMeasureInvalidatedEvent(bool isHeader, AccordionItem nativeAccordionItem)
        {
            var item = nativeAccordionItem.FormsAccordionItem;
            if (isHeader && item.Header != null && (Element.DynamicSizeMode & DynamicSizeMode.Header) == DynamicSizeMode.Header)
                item.Header.MeasureInvalidated -= nativeAccordionItem.Element_MeasureInvalidated;
            if (!isHeader && item.Content != null && (Element.DynamicSizeMode & DynamicSizeMode.Content) == DynamicSizeMode.Content)
                item.Content.MeasureInvalidated -= nativeAccordionItem.Element_MeasureInvalidated;
        }
    }

    /// <summary>
    /// Adds nothing to AccordionRenderer, so it behaves exactly like the base renderer.
    /// </summary>
    internal class MaterialAccordionRenderer : AccordionRenderer
    {
    
    }
}
