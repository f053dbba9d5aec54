/*
 * Attribute that holds a view name string, given through its constructor.
 */
using System;

namespace Jalvoto.Glam.Mobile.Core.Attributes
{
    public class NavigationAttribute : Attribute
    {
        public string ViewName { get; set; }

        public NavigationAttribute(string viewName)
        {
            ViewName = viewName;
        }
    }
}
