/*
 * Editable row for one Reglement in LesOrganismesDetailViewModel, exposing its label and due-day
 * count as strings. Edits write into the wrapped Reglement and set HasBeenModified. Deletion is
 * delegated to the parent, which receives this row.
 */
using System;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.YaacaDataModelSync;
using MvvmCross.Commands;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
	public class ElementListeReglementViewModel : BaseViewModel
	{
		#region Constructeur

		public ElementListeReglementViewModel(LesOrganismesDetailViewModel parent, Reglement reglement) : base()
		{
			this.Parent = parent;
			this.Reglement = reglement;
		}
		#endregion

		public Reglement Reglement { get; set; }

		private readonly LesOrganismesDetailViewModel Parent;

		public string Libelle
		{
			get { return Reglement.ReglLibelle; }
			set
			{
				if (Reglement.ReglLibelle != value)
				{
					Reglement.ReglLibelle = value;
					HasBeenModified = true;
					RaisePropertyChanged(() => Libelle);
				}
			}
		}

		public string NombreJour
		{
			get
			{
				if (Reglement.ReglEcheanceNbJours != null)
				{
					return Reglement.ReglEcheanceNbJours.Value.ToString();
				}
				// A null day count shows as an empty field.
				return "";
			}
			set
			{
				int valeur;
				// Only text that parses as an Int32 is stored: "45" over a null or 30 stores 45
				// and marks the row modified, while "" or "4x" leaves the model untouched.
				if (Int32.TryParse(value, out valeur))
				{
					if (Reglement.ReglEcheanceNbJours == null || Reglement.ReglEcheanceNbJours.Value != valeur)
					{
						Reglement.ReglEcheanceNbJours = valeur;
						HasBeenModified = true;
					}
				}
				// Raised even when parsing failed, so the bound field is refreshed from the stored
				// value, for example back to "30".
				RaisePropertyChanged(() => NombreJour);
			}
		}

		private bool _HasBeenModified;
		public bool HasBeenModified
		{
			get { return _HasBeenModified; }
			set
			{
				if (_HasBeenModified != value)
				{
					SetProperty(ref _HasBeenModified, value);
				}
			}
		}

		public IMvxCommand SupprimerReglementCommand
		{
			get { return new MvxCommand(SupprimerReglement); }
		}

		private void SupprimerReglement()
		{
			Parent.SupprimerReglement(this);
		}
	}
}
