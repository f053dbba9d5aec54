/*
 * Computes a reference area for a dwelling from a category numbered 1 to 5 and the counts of rooms
 * and occupants. It also computes total, habitable and CHR reference areas from a list of pieces.
 * Per-category tables are indexed at iCategorie - 1. CalculerSurfaceReference refills the static
 * two-person table at the start of each call before reading it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Moteur;

public class CSurfaceHelper
{
	private const float TOLERANCE = 0.9f;

	private static int[] _SurfMin1Piece1Personne = new int[5] { 12, 14, 16, 18, 24 };

	private static int[] _SurfMinChambreSupAvantEvol = new int[5] { 7, 8, 9, 10, 12 };

	private static int[] _SurfMinChambreSup = new int[5] { 7, 7, 7, 10, 12 };

	private static int[] _SurfMinParPersParPiece = new int[5] { 3, 3, 3, 3, 3 };

	private static int[] _NbPersMaxParPiece = new int[5] { 4, 4, 4, 4, 3 };

	private static double[] _SurfMin1Piece2Personne;

	public static double SurfaceMinimale(int iCategorie)
	{
		return _SurfMinChambreSup[iCategorie - 1];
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

	public static float CalculerSurfaceReference(int iCategorie, int iNbPersonnes, int iNbPieces, bool bAvecTolerance10)
	{
		double num = 0.0;
		float num2 = 0f;
		// Rebuilt on every call, so the 0.9 scaling for categories 3 to 5 applies once and never
		// stacks on an earlier call.
		_SurfMin1Piece2Personne = new double[5] { 12.0, 14.0, 18.0, 20.0, 26.0 };
		if (bAvecTolerance10)
		{
			_SurfMin1Piece2Personne[2] *= TOLERANCE;
			_SurfMin1Piece2Personne[3] *= TOLERANCE;
			_SurfMin1Piece2Personne[4] *= TOLERANCE;
		}
		int num3 = _NbPersMaxParPiece[iCategorie - 1];
		// Returns -1 instead of an area when the occupants exceed per-room capacity times room
		// count; e.g. category 5 with 2 rooms allows 6 people.
		if (iNbPersonnes > num3 * iNbPieces || iCategorie == 0)
		{
			return -1f;
		}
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
			// Adds the pre-change bedroom minimum once per room beyond the first. Category 2 with
			// 3 rooms adds 16 to 14, giving 30 before any extra occupants.
			for (int j = 2; j <= iNbPieces; j++)
			{
				num2 += (float)_SurfMinChambreSupAvantEvol[iCategorie - 1];
			}
			num += (double)num2;
			// Each room beyond the first covers two more people; only occupants past that count
			// add 3 each.
			int num4 = 2 * (iNbPieces - 1);
			if (iNbPersonnes > num4 + 2)
			{
				float num5 = (iNbPersonnes - (num4 + 2)) * _SurfMinParPersParPiece[iCategorie - 1];
				num = (num += (double)num5);
			}
		}
		return Convert.ToSingle(num);
	}

	public static double CalculerSurface(List<IPiece> pieces)
	{
		return pieces.Sum((IPiece oPiece) => oPiece.Surface);
	}

	public static double CalculerSurfaceReferenceCHR(List<IPiece> pieces)
	{
		double num = 0.0;
		foreach (IPiece piece in pieces)
		{
			switch (piece.Type)
			{
			// Pieces of any other type add nothing.
			default:
				continue;
			case Glam.Models.Enums.eTypePiece.CatCHR_1:
				// The base covers two beds, and each bed beyond two adds 3. A CatCHR_1 room with 4
				// beds gives 16, while 0 or 1 bed still gives 10.
				num += 10.0 + 3.0 * Math.Max(piece.NbCouchages - 2, 0);
				break;
			case Glam.Models.Enums.eTypePiece.CatCHR_2:
			case Glam.Models.Enums.eTypePiece.CatCHR_3:
				num += 17.0 + 3.0 * Math.Max(piece.NbCouchages - 2, 0);
				break;
			case Glam.Models.Enums.eTypePiece.CatCHR_4:
			case Glam.Models.Enums.eTypePiece.CatCHR_5:
				num += 24.0 + 3.0 * Math.Max(piece.NbCouchages - 2, 0);
				break;
			}
		}
		return num;
	}

	public static double CalculerSurfaceHabitable(List<IPiece> pieces)
	{
		// Common rooms and bathrooms are left out, and the sum is rounded to two decimals.
		return Math.Round((from _piece in pieces.ToList()
			where _piece.Type != Glam.Models.Enums.eTypePiece.TypePieceCommune && _piece.Type != Glam.Models.Enums.eTypePiece.TypePieceSDB
			select _piece).Sum((IPiece oPiece) => oPiece.Surface), 2);
	}
}
