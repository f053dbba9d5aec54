/*
 * Compares two objects property by property with the CompareNetObjects library, logging
 * differences to the console.
 */
using System;

namespace Jalvoto.Glam.Models.Extension
{
    public class ObjectExtensions
    {
        public static bool CompareObjectProperties<T>(T obj1, T obj2)
        {
            var compareLogic = new KellermanSoftware.CompareNetObjects.CompareLogic();
            // Date values up to ten seconds apart count as equal.
            compareLogic.Config.MaxMillisecondsDateDifference = 10000;
            var result = compareLogic.Compare(obj1, obj2);
            if (!result.AreEqual)
            {
                System.Console.WriteLine(result.DifferencesString);
            }
            return result.AreEqual;
        }
    }
}
