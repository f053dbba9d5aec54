using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Models.DTO.Edition
{
	/// <summary>
	/// Classification outcome for a furnished rental: mandatory points against a 95 % threshold,
	/// with any shortfall offset by optional points, giving a favourable or unfavourable verdict.
	/// </summary>
	public class ResultatDto
	{
		/// <summary>
		/// Share of the optional points required per category, indexed by Categorie - 1; for
		/// example category 3 requires 20 %.
		/// </summary>
		private double[] PourcentagePointsAlaCarteParCategorie = { 0.05, 0.1, 0.2, 0.3, 0.4 };

		public ResultatDto(eGrilleVisite? grilleVisite, int categorie)
		{
			// A null grid becomes the enum's default value.
			GrilleVisite = grilleVisite.GetValueOrDefault();
			Categorie = categorie;

		}

		private eGrilleVisite _GrilleVisite;
		public eGrilleVisite GrilleVisite
		{
			get => _GrilleVisite;
			set
			{
				if (_GrilleVisite != value)
				{
					_GrilleVisite = value;

				}
			}
		}

		private int _Categorie;
		public int Categorie
		{
			get => _Categorie;
			set
			{
				if (_Categorie != value)
				{
					_Categorie = value;

				}
			}
		}

		// A-Nombre de Points obligatoires maximum

		public int NombrePointsObligatoiresMax { get; set; }


		// B : Nombre de points obligatoire à atteindre
		public int A_PointsObligatoiresMeuble => A1_PointsObligatoiresMeuble + A2_PointsObligatoiresNCMeuble;
		public int A1_PointsObligatoiresMeuble { get; set; }
		public int A2_PointsObligatoiresNCMeuble { get; set; }
		/// <summary>
		/// 95 % of the mandatory points, rounded to even by Math.Round; for example 113 points
		/// gives 107.35, rounded to 107.
		/// </summary>
		public int B_PointsObligatoiresMin => Convert.ToInt32(Math.Round(A_PointsObligatoiresMeuble * 0.95));

		// C : Est-ce que l'établissement atteind le nombre de points obligatoires requis
		public int C_PointsObligatoiresAtteints => C1_PointsObligatoiresAtteints + C2_PointsObligatoiresNCAtteints;
		public int C1_PointsObligatoiresAtteints { get; set; }
		public int C2_PointsObligatoiresNCAtteints { get; set; }
		public bool C3_EstPointsObligatoiresRespectes
		{
			get
			{
				bool reponse = true;
				// For the 2022 grid, every non-compensable mandatory point must also be reached,
				// on top of the 95 % threshold.
				if (this.GrilleVisite == eGrilleVisite.Classement2022)
				{
					if (!this.C5_EstPointsObligatoiresNCRespectes)
					{
						reponse = false;
					}
					if (C_PointsObligatoiresAtteints < B_PointsObligatoiresMin)
					{
						reponse = false;
					}
				}
				else
				{
					if (!(C_PointsObligatoiresAtteints >= B_PointsObligatoiresMin))
					{
						reponse = false;
					}
				}
				return reponse;
			}
		}
		public string C4_RespectDuSeuilPointsObligatoires
		{
			get
			{
				if (this.GrilleVisite == eGrilleVisite.Classement2022 && !this.C5_EstPointsObligatoiresNCRespectes)
				{
					return "Non car les points ONC ne sont pas validés";
				}
				if (!this.C3_EstPointsObligatoiresRespectes)
					return "Non";
				return "Oui";
			}
		}
		public bool C5_EstPointsObligatoiresNCRespectes
		{
			get
			{
				// Met only when the count reached equals the count available exactly.
				return this.A2_PointsObligatoiresNCMeuble == this.C2_PointsObligatoiresNCAtteints;
			}
		}

		// E : Nombre Points à compenser (correspondance 1 point obligatoire manquant = 3 points à la carte)
		public int D_PointsACompenser => (this.A_PointsObligatoiresMeuble - this.C_PointsObligatoiresAtteints) * 3;

		// F : Total Points à la Carte
		public int E_PointsALaCarte { get; set; }

		// G : A atteindre avec %age à avec les Points à la carte
		public int F_PoinsALaCarteARespecter => (int)Math.Round(E_PointsALaCarte * PourcentagePointsAlaCarteParCategorie[Categorie - 1]);

		// H : Seuil points A la carte à atteindre
		public int G_PointsCarteAAtteindre => this.D_PointsACompenser + this.F_PoinsALaCarteARespecter;

		// I : Points attribués à la carte sur cet établissemnet
		public int H_PointsALaCarteMeuble { get; set; }

		// J : Est-ce que l'établissement respecte le seuil des points à la carte ?
		public string H2_RespectDuSeuilPointsCarte =>
			this.H1_EstRespectDuSeuilPointsCarte ? "Oui" : "Non";

		/// <summary>
		/// The threshold is the points to offset plus the category share.
		/// </summary>
		public bool H1_EstRespectDuSeuilPointsCarte =>
			this.H_PointsALaCarteMeuble >= this.G_PointsCarteAAtteindre;

		// K - Avis de l'organisme
		public bool AvisResulat => C3_EstPointsObligatoiresRespectes && H1_EstRespectDuSeuilPointsCarte;
		public string AvisOrganisme => this.AvisResulat ? "Favorable" : "Défavorable";

		/// <summary>
		/// Capped at 100. When A is 0, the division gives NaN or infinity, and converting that to
		/// int is undefined.
		/// </summary>
		public int PourcentagePointsObligatoireAtteints
			=> Math.Min(100, (int)Math.Round((double)this.C_PointsObligatoiresAtteints / this.A_PointsObligatoiresMeuble * 100));
	}
}
