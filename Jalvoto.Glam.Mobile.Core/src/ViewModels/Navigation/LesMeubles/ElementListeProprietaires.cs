/*
 * Holds a contact GUID (ContID) and a display label as a plain settable pair, with no logic.
 */
using System;


namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    public class ElementListeProprietaires
    {
        public Guid ContID
        {
            get;
            set;
        }
        public string Libelle
        {
            get;
            set;
        }
    }
}
