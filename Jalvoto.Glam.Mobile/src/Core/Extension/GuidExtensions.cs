/*
 * Creates and recognises provisional identifiers for records made offline. NewGuid turns a counter
 * persisted in GlamSettings into a Guid whose first four bytes hold the counter and whose
 * remaining bytes are zero, and EstProvisoire tests for that shape.
 */
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using MvvmCross;
using System;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public static class GuidExtensions
    {
        static int _Index = 0;
        public static Guid NewGuid()
        {
            int i = 0;
            var settings = Mvx.IoCProvider.Resolve<ISettingsProvider>().Load<GlamSettings>();
            // Example: a stored Guid_Index of 5 becomes 7 here, is saved, and yields a Guid with 7
            // in its first field.
            i = settings.Guid_Index + 1;
            i++;
            settings.Guid_Index = i;
            Mvx.IoCProvider.Resolve<ISettingsProvider>().Save(settings);
            return new Guid(i, 0, 0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0);
        }
        public static bool EstProvisoire(this Guid? guid)
        {
            if (!guid.HasValue || guid.Value == Guid.Empty)
            {
                return false;
            }
            // ToByteArray puts the int first field in the first four bytes, so only the trailing
            // twelve bytes are checked.
            return guid.Value.ToByteArray().Skip(4).All(b => b == 0x00);
        }
    }
}
