/*
 * Plain mutable IPiece holding a room's id, type, surface, name and sleeping details;
 * VisiteDonneesPiece.ToPiece builds one from saved visit data.
 */
using System;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Moteur
{
    public class Piece : IPiece
    {
        public int Id { get; set; }
        public eTypePiece Type { get; set; }
        public double Surface { get; set; }
        public string Nom { get; set; }
        public bool EstHabitable { get; set; }
        public bool EstCouchage { get; set; }
        public int NbCouchages { get; set; }

        public Piece()
        {
        }
    }
}
