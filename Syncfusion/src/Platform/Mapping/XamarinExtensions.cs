/*
 * Extension helpers that treat UWP containers by kind: a ContentControl holds one child through
 * Content, a Panel holds many through Children, and an ItemsControl holds them through Items. The
 * Panel and ItemsControl add paths skip a child that is already present, so calling them twice
 * does not add it twice. GetNativePlatformColor turns a Xamarin.Forms color, whose channels lie
 * between 0 and 1, into a UWP brush.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Xamarin.Forms.Internals;

namespace Syncfusion.Platform.Mapping
{
    [Preserve(AllMembers = true)]
    internal static class XamarinExtensions 
    {
        internal static void InvalidateView(this UIElement view)
        {
            view.InvalidateMeasure();
        }

        internal static void RemoveChildrenInView(this UIElement element, UIElement childview)
        {
            // A ContentControl holds one child, so "removing" here clears the content.
            if (element is ContentControl control)
            {
                control.Content = null;
            }
            else if (element is Panel)
            {
                var panel = element as Panel;
                // Removes the child only when it is present; a child that is not in the panel
                // leaves the panel untouched.
                if (panel.Children.Contains(childview))
                {
                    panel.Children.Remove(childview);
                }
            }
        }

        internal static void AddChildInView(this UIElement element, UIElement view, int index = 0)
        {
            if (element is ContentControl control)
            {
                control.Content = view;
            }
            else if (element is Panel)
            {
                var panel = element as Panel;
                if (!panel.Children.Contains(view))
                {
                    // An index at or past the end appends: with two children, index 5 appends,
                    // while index 1 inserts before the second child.
                    if (index >= panel.Children.Count)
                    {
                        panel.Children.Add(view);
                    }
                    else
                    {
                        panel.Children.Insert(index, view);
                    }
                }
            }
            else if (element is ItemsControl)
            {
                // Items controls always append, and the index is not used.
                var panel = element as ItemsControl;
                if (!panel.Items.Contains(view))
                {
                    panel.Items.Add(view);
                }
            }
        }

        internal static void RemoveChildrens(this UIElement element)
        {
            if (element is Panel panel && panel.Children.Count > 0)
            {
                panel.Children.Clear();               
            }
        }

        internal static void AddChildView(this UIElement element, UIElement childView, int index = 0)
        {
            // A null child returns before any container is touched; unlike AddChildInView, this
            // method takes an index but never uses it, and a panel always appends.
            if (childView == null)
            {
                return;
            }

            if (element is ContentControl control)
            {
                control.Content = childView;
            }
            else if (element is Panel)
            {
                var panel = element as Panel;
                if (!panel.Children.Contains(childView))
                {
                    panel.Children.Add(childView);
                }
            }
        }
        internal static void SetItemVisibility(this UIElement element, bool isVisible)
        {
        }

        internal static void UpdateBackgroundColor(this UIElement element, Brush color)
        {
        }     

        internal static Brush GetNativePlatformColor(this Xamarin.Forms.Color color)
        {
            // Each channel is scaled and then truncated to a byte: 0.5 gives 127.5, which becomes
            // 127, and 1.0 gives 255.
            return new SolidColorBrush(Color.FromArgb((byte)(color.A * 255), (byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255)));
        }    
    }
}
