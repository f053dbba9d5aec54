using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using MvvmCross;
using System;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public static class GuidExtensions
    {
        static int _Index;

        /// <summary>
        /// Garantie un Guid unique, or aucun autre ne peut commencer par ça 
        /// OLD à priori uniquement pour les guid provisoires rentrés en local
        /// mais cela ne posait pas problème même pour des enregistrements SQL
        /// </summary>
        public static Guid NewGuid()
        {
            // This local hides the static _Index field, so the field is never used.
            int _Index = 0;

            // The counter lives in the saved settings so it survives restarts; resolving the
            // settings provider each call needs the IoC container set up.
            GlamSettings aSettings = Mvx.IoCProvider.Resolve<ISettingsProvider>().Load<GlamSettings>();
            _Index = aSettings.Guid_Index + 1;

            // The counter goes up by two per call: stored 4 gives 6, stored back as 6.
            _Index++;

            aSettings.Guid_Index = _Index;
            Mvx.IoCProvider.Resolve<ISettingsProvider>().Save<GlamSettings>(aSettings);

            // Only the first four bytes hold the counter and all the rest are zero, which is what
            // EstProvisoire tests.
            return new Guid(_Index, 0, 0, byte.MinValue, byte.MinValue, byte.MinValue, byte.MinValue, byte.MinValue, byte.MinValue, byte.MinValue, byte.MinValue);
        }

        /// <summary>
        /// Provisional means every byte after the first four is zero; null and Guid.Empty are not
        /// provisional.
        /// </summary>
        public static bool EstProvisoire(this Guid? guid)
        {
            if(!guid.HasValue || guid.Value == Guid.Empty)
            {
                return false;
            }

            return !guid.Value.ToByteArray().Skip(4).Any(b => b != 0);
        }
    }
}
