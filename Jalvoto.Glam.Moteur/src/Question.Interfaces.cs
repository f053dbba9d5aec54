/*
 * Contracts for a filled-in question, with its result held as text and, in the generic form, as a
 * nullable struct, and for a room with its type, surface, habitable flag and sleeping places.
 * EstCouchage is read-only.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Document;
using Jalvoto.Glam.Models.Enums;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur {
    public interface IInfoQuestion {
        Question Question { get; set; }
        string ResultatAsString { get; set; }
        eQuestion Type { get; set; }
        bool EstModifie { get; set; }
    }
    public interface IInfoQuestion<TValue> : IInfoQuestion
        where TValue : struct {
        TValue? Resultat { get; set; }
    }
    public interface IPiece {
        int Id { get; set; }
        eTypePiece Type { get; set; }
        double Surface { get; set; }
        string Nom { get; set; }
        bool EstHabitable { get; set; }
        bool EstCouchage { get; }
        int NbCouchages { get; set; }
    }
}
