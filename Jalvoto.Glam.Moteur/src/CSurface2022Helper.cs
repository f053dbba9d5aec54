/*
 * Computes surface thresholds and scoring for a dwelling from a category numbered 1 to 5, which
 * indexes each per-category table at iCategorie - 1. CalculerSurfaceReference builds a reference
 * area from the counts of rooms and people. CalculerMajoration compares that reference with the
 * habitable area summed from the pieces, and CalculerPointsSupplementaires turns the percentage
 * excess into points. GetSurfaceMin refills the shared two-person table before each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Moteur;

public class CSurface2022Helper
{
	private const float TOLERANCE = 0.9f;

	private static int[] _SurfMin1Piece1Personne = new int[5] { 12, 14, 18, 20, 26 };

	private static int[] _SurfMinChambreSupAvantEvol = new int[5] { 7, 8, 9, 10, 12 };

	private static int[] _SurfMinChambreSup = new int[5] { 7, 7, 7, 10, 12 };

	private static int[] _SurfMinParPersParPiece = new int[5] { 3, 3, 3, 3, 3 };

	private static int[] _NbPersMaxParPiece = new int[5] { 4, 4, 4, 4, 3 };

	/// <summary>
	/// Two-person single-room base areas per category, reassigned by GetSurfaceMin before each
	/// read, so its values follow the last tolerance flag passed.
	/// </summary>
	private static double[] _SurfMin1Piece2Personne;

	public static double SurfaceMinimale(int iCategorie)
	{
		return _SurfMinChambreSup[iCategorie - 1];
	}

	public static double SurfaceMinimaleParPersParPiece(int iCategorie)
	{
		return _SurfMinParPersParPiece[iCategorie - 1];
	}

	public static double NombreCouchageMaximal(int iCategorie)
	{
		return _NbPersMaxParPiece[iCategorie - 1];
	}

	public static bool SurfaceMinimaleRespectee(int iCategorie, double dSurfaceMinimaleChambres)
	{
		if (dSurfaceMinimaleChambres == 0.0)
		{
			return true;
		}
		return _SurfMinChambreSup[iCategorie - 1] <= dSurfaceMinimaleChambres;
	}

	public static bool SurfaceMinimaleRespecteeAvantEvol(int iCategorie, double dSurfaceMinimaleChambres)
	{
		if (dSurfaceMinimaleChambres == 0.0)
		{
			return true;
		}
		return _SurfMinChambreSupAvantEvol[iCategorie - 1] <= dSurfaceMinimaleChambres;
	}

	/// <summary>
	/// A fresh array is built on every call, so scaling by TOLERANCE never compounds; only
	/// categories 3 to 5 are reduced, e.g. 18 becomes about 16.2.
	/// </summary>
	private static double[] GetSurfaceMin(bool bAvecTolerance10)
	{
		double[] array = new double[5] { 12.0, 14.0, 18.0, 20.0, 26.0 };
		if (bAvecTolerance10)
		{
			array[2] *= TOLERANCE;
			array[3] *= TOLERANCE;
			array[4] *= TOLERANCE;
		}
		return array;
	}

	public static bool ValiderPersonneParPiece(int iCategorie, int iNbPersonnes, int iNbPieces, bool bAvecTolerance10)
	{
		_SurfMin1Piece2Personne = GetSurfaceMin(bAvecTolerance10);
		// True means the occupants exceed room capacity; e.g. category 5 with 2 rooms allows 6, so
		// 7 people gives true.
		int num = _NbPersMaxParPiece[iCategorie - 1];
		return iNbPersonnes > num * iNbPieces || iCategorie == 0;
	}

	public static float CalculerSurfaceReference(int iCategorie, int iNbPersonnes, int iNbPieces, bool bAvecTolerance10)
	{
		double num = 0.0;
		float num2 = 0f;
		_SurfMin1Piece2Personne = GetSurfaceMin(bAvecTolerance10);
		// One room: category 3 with 4 people and no tolerance gives 18 for the first two, plus 3
		// each for persons 3 and 4, so 24.
		if (iNbPieces == 1)
		{
			if (iNbPersonnes == 1)
			{
				num = _SurfMin1Piece1Personne[iCategorie - 1];
			}
			else if (iNbPersonnes >= 2)
			{
				num = _SurfMin1Piece2Personne[iCategorie - 1];
			}
			for (int i = 3; i <= iNbPersonnes; i++)
			{
				num += (double)_SurfMinParPersParPiece[iCategorie - 1];
			}
		}
		else
		{
			num = _SurfMin1Piece2Personne[iCategorie - 1];
			// Each room beyond the first adds the pre-change bedroom minimum and covers two more
			// people. For category 3 with 3 rooms and 7 people: 18 + 2×9 = 36, capacity is 6, and
			// one extra person adds 3, giving 39.
			num2 = (float)((double)(_SurfMinChambreSupAvantEvol[iCategorie - 1] * (iNbPieces - 1)) + 0.0);
			num += (double)num2;
			int num3 = 2 * (iNbPieces - 1);
			if (iNbPersonnes > num3 + 2)
			{
				float num4 = (iNbPersonnes - (num3 + 2)) * _SurfMinParPersParPiece[iCategorie - 1];
				num = (num += (double)num4);
			}
		}
		return Convert.ToSingle(num);
	}

	public static double CalculerSurface(List<IPiece> pieces)
	{
		return pieces.Sum((IPiece oPiece) => oPiece.Surface);
	}

	public static double CalculerSurfaceHabitable(List<IPiece> pieces)
	{
		return (from _piece in pieces.ToList()
			where _piece.Type != Glam.Models.Enums.eTypePiece.TypePieceCommune && _piece.Type != Glam.Models.Enums.eTypePiece.TypePieceSDB
			select _piece).Sum((IPiece oPiece) => oPiece.Surface);
	}

	public static double CalculerMajoration(int iCategorie, int iNbPersonnes, List<IPiece> pieces)
	{
		// Only pieces flagged EstHabitable count as rooms, and the tolerance is off here.
		double surfaceReference = CalculerSurfaceReference(iCategorie, iNbPersonnes, pieces.Count((IPiece x) => x.EstHabitable), bAvecTolerance10: false);
		double surfaceHabitable = CalculerSurfaceHabitable(pieces);
		return CalculerMajoration(surfaceReference, surfaceHabitable);
	}

	public static double CalculerMajoration(double surfaceReference, double surfaceHabitable)
	{
		// Percentage by which the habitable area exceeds the reference, rounded and floored at 0;
		// a reference under 1 is treated as 1, so there is no division by zero. For example, 52
		// against 40 gives 30.
		return Math.Max(0.0, Math.Round((surfaceHabitable / Math.Max(surfaceReference, 1.0) - 1.0) * 100.0));
	}

	public static int CalculerPointsSupplementaires(int iCategorie, int iNbPersonnes, List<IPiece> pieces)
	{
		return CalculerPointsSupplementaires(CalculerMajoration(iCategorie, iNbPersonnes, pieces));
	}

	public static int CalculerPointsSupplementaires(double majoration)
	{
		// One point per full 20 percent, capped at 100 percent, so at most 5 points; 30 gives 1.
		return (int)Math.Floor(Math.Min(majoration, 100.0) / 20.0);
	}
}
