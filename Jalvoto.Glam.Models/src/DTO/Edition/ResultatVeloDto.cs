/*
 * Holds completion figures for a grid: counts of mandatory and optional criteria, how many of each
 * were entered, and their percentages as preformatted strings.
 */
namespace Jalvoto.Glam.Models.DTO.Edition
{
	public class ResultatVeloDto
	{
		public bool FormulaireRempli { get; set; }
		public int NombreCriteresObligatoires { get; set; }
		public int NombreCriteresOptionnels { get; set; }
		public int NombreCriteresObligatoiresSaisie { get; set; }
		public int NombreCriteresOptionnelsSaisie { get; set; }
		public string PourcentageCriteresObligatoireSaisie { get; set; }
		public string PourcentageCriteresOptionnelsSaisie { get; set; }
	}
}
