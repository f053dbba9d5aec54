using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Helpers;

public static class VisualElementExtensions
{
    /// <summary>
    /// Permet de traduire les coordonnées de l'élément graphique en
    /// coordonnées relatives à son "Parent" 
    /// </summary>
    /// <param name="element"></param>
    /// <param name="ancestor"></param>
    /// <returns></returns>
    public static Rect GetBoundsRelativeTo(this VisualElement element, Element ancestor)
    {
        double scrollX = 0, scrollY = 0;
        Element currentElement = element;

        // Sums each level's offset up to the ancestor, minus the scroll of any ScrollView crossed.
        // Example: X 10 inside a ScrollView at X 20 scrolled by 5 gives 25. If the ancestor is
        // never met, the sum runs up to the root.
        while (currentElement is VisualElement ve && currentElement != ancestor)
        {
            scrollX += ve.Bounds.X;
            scrollY += ve.Bounds.Y;

            if (ve.Parent is ScrollView scrollView)
            {
                scrollX -= scrollView.ScrollX;
                scrollY -= scrollView.ScrollY;
            }

            currentElement = currentElement.Parent; // Remonte à l'élément parent
        }

        // Only the position is translated; the size stays the element's own.
        return new Rect(scrollX, scrollY, element.Bounds.Width, element.Bounds.Height);
    }
}
