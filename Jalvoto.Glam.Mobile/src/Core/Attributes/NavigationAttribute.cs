/*
 * Attribute that carries a view name given through its constructor.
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
