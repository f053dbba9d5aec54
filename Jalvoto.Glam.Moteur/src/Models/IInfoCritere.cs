/*
 * Contracts for one filled-in criterion: its grid definition, its status for the visit, possible
 * and obtained points, result, comment, linked minor, major and composite criteria, and its room.
 * The generic form adds a typed value. The scoring classes read Statut, NbPoints, PointsObtenus,
 * Resultat and Critere.
 */
using Jalvoto.Glam.Models.DTO.Edition;
using Jalvoto.Glam.Models.Enums;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur.Models
{
    public interface IInfoCritere {
        Critere Critere { get; set; } 
        eStatutCritere Statut { get; set; } 
        int NbPoints { get; }
        int PointsObtenus { get; set; }
        void OnValeurChanged();
    
        void OnSousValeurChanged();

        bool? Resultat { get; set; }
        bool? ResultatPourAffichage { get; set; }
        int Numero { get; }
        string Commentaire { get; set; }
        bool EstExclu { get; set;  }
        bool EstCommun { get; }
        public bool EstModifie { get; set; }
        List<IInfoCritere> CriteresMineurs { get; set; }
        List<IInfoCritere> CriteresMajeurs { get; set; }
        List<IInfoCritere> CriteresComposites { get; set; }
        IPiece Piece { get; set; }

        string ValeurAsString { get; set; }
        
        string AutresObservations { get; set; }
    }

    /// <summary>
    /// TValue is limited to structs so that Valeur can be nullable and stay empty until it is set.
    /// </summary>
    public interface IInfoCritere<TValue> : IInfoCritere
    where TValue : struct
    {
        TValue? Valeur { get; set; }
    }

}
