/*
 * Plain holder pairing a contact ID with its display label.
 */
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    public class ElementListeProprietaires
    {
        public Guid ContID { get; set; }
        public string Libelle { get; set; }
        

    }

}
