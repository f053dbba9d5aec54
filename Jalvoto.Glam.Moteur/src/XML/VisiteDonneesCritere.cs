/*
 * Defines the XML shape used to save and reload a visit: criterion answers, question answers and
 * rooms, under a VisiteDonnee root. Each static FromX method builds a record from live
 * IInfoCritere, IInfoQuestion or IPiece objects. Each ToX instance method copies stored values
 * back onto existing objects and sets EstModifie to false, so reloaded values are not flagged as
 * edits. Room records also carry the values of the room's common criteria, which are matched back
 * by criterion number on reload.
 */
using Jalvoto.Glam.Moteur.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Jalvoto.Glam.Models.Enums;


namespace Jalvoto.Glam.Moteur.XML
{
    [XmlRoot("VisiteDonnee")]
    [XmlType("VisiteDonnee")]
    public class VisiteDonnees
    {
        [XmlElement("Criteres")]
        public ListeVisiteDonneesCritere Criteres { get; set; }
        [XmlElement("Questions")]
        public ListeVisiteDonneesQuestion Questions { get; set; }
        [XmlElement("Pieces")]
        public ListeVisiteDonneesPiece Pieces { get; set; }
    }


    [XmlType]
    public class ListeVisiteDonneesCritere
    {
        [XmlElement("Critere")]
        public List<VisiteDonneesCritere> Critere { get; set; }
    }

    [XmlType("Critere")]
    public class VisiteDonneesCritere
    {
        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public bool Resultat { get; set; }
        /// <summary>
        /// Resultat and ResultatHasValue together encode a nullable bool, since XmlSerializer
        /// cannot write a nullable value type as an attribute; a null result is saved as false with
        /// ResultatHasValue false.
        /// </summary>
        [XmlAttribute]
        public bool ResultatHasValue { get; set; }
        [XmlAttribute]
        public string Valeur { get; set; }
        [XmlAttribute]
        public eStatutCritere Statut { get; set; }
        [XmlElement]
        public string Commentaire { get; set; }
        [XmlElement]
        public string AutresObservations { get; set; }

        /// <summary>
        /// Does nothing for a null target. Points are reset to 0, then set to the criterion's
        /// NbPoints only when a result was saved and is true: with NbPoints 4, a saved true gives
        /// 4, a saved false gives 0, and no saved result clears Resultat and ResultatPourAffichage
        /// and leaves 0. c.Critere is read only when a result was saved.
        /// </summary>
        public void ToCritere(IInfoCritere critereVM)
        {
            if (critereVM == null)
                return;

           IInfoCritere c = critereVM;
            c.Statut = Statut;
            c.ValeurAsString = Valeur;
            c.Commentaire = Commentaire;
            c.AutresObservations = AutresObservations;

            c.PointsObtenus = 0;

            if (ResultatHasValue)
            {
                c.Resultat = Resultat;
                c.PointsObtenus = Resultat ? c.Critere.NbPoints : 0;
            }
            else
            {
                c.Resultat = null;
                c.ResultatPourAffichage = null;
            }

            c.EstModifie = false;
        }

        [XmlElement]
        public List<VisiteDonneesCritere> Mineurs { get; set; }
        [XmlElement]
        public List<VisiteDonneesCritere> Majeurs { get; set; }

        [XmlElement]
        public List<VisiteDonneesCritere> Criteres { get; set; }


        /// <summary>
        /// Recurses into minor, major and composite sub-criteria; a null child collection stays
        /// null, so XmlSerializer writes no element for it.
        /// </summary>
        public static VisiteDonneesCritere FromCritere(IInfoCritere critere)
        {
            var r = new VisiteDonneesCritere()
            {
                Id = critere.Numero,
                Resultat = (critere.Resultat ?? false),
                ResultatHasValue = critere.Resultat.HasValue,
                Valeur = critere.ValeurAsString,
                Statut = critere.Statut,
                Commentaire = critere.Commentaire,
                AutresObservations = critere.AutresObservations,
                Mineurs = critere.CriteresMineurs?.Select(c => FromCritere(c)).ToList(),
                Majeurs = critere.CriteresMajeurs?.Select(c => FromCritere(c)).ToList(),
                Criteres = critere.CriteresComposites?.Select(c => FromCritere(c)).ToList()
            };

            return r;
        }
    }


    [XmlType]
    public class ListeVisiteDonneesPiece
    {
        [XmlElement("Piece")]
        public List<VisiteDonneesPiece> Pieces { get; set; }
    }

    /// <summary>
    /// Saved value of one common criterion for a room, keyed by criterion number.
    /// </summary>
    public class VisiteDonneePiecesQuestionPiece
    {
        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public string Valeur { get; set; }


        public static VisiteDonneePiecesQuestionPiece FromCritere(IInfoCritere critere)
        {
            var r = new VisiteDonneePiecesQuestionPiece()
            {
                Id = critere.Numero,
                Valeur = critere.ValeurAsString,
            };

            return r;
        }

    }

    public class VisiteDonneesPiece
    {
        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public eTypePiece Type { get; set; }
        [XmlAttribute]
        public double Surface { get; set; }
        [XmlAttribute]
        public string Nom { get; set; }
        [XmlAttribute]
        public bool Habitable { get; set; }
        [XmlAttribute]
        public int NbCouchages { get; set; }


        [XmlElement("QuestionPiece")]
        public List<VisiteDonneePiecesQuestionPiece> QuestionPiece { get; set; }

        /// <summary>
        /// Stops if AjouterPiece returns null. Saved values go only to non-null criteria marked
        /// EstCommun that GetCriteres returns for the room after its fields are filled in. Saved
        /// ids with no match are ignored, and when two criteria share a number only the first is
        /// set.
        /// </summary>
        public void ToPiece(IResultat res)
        {
            var p = res.AjouterPiece(Id);

            if (p == null)
                return;

            p.EstHabitable = this.Habitable;
            p.Nom = this.Nom;
            p.Surface = this.Surface;
            p.Type = this.Type;
            p.NbCouchages = this.NbCouchages;

            var communs = res.GetCriteres(p).Where(c => c != null && c.EstCommun).ToList();

            if (this.QuestionPiece != null)
            {
                foreach (var qp in this.QuestionPiece)
                {
                    var i = qp.Id;
                    var r = communs.FirstOrDefault(c => c.Numero == i);

                    if (r != null)
                    {
                        r.ValeurAsString = qp.Valeur;
                        r.EstModifie = false;
                    }

                }
            }

        }

        /// <summary>
        /// Stores only the room's criteria marked EstCommun; its other criteria are not part of the
        /// room record.
        /// </summary>
        public static VisiteDonneesPiece FromPiece(IPiece piece, IResultat resultat)
        {
            var r = new VisiteDonneesPiece()
            {
                Id = piece.Id,
                Type = piece.Type,
                Surface = piece.Surface,
                Nom = piece.Nom,
                Habitable = piece.EstHabitable,
                NbCouchages=piece.NbCouchages,
                QuestionPiece = resultat.GetCriteres(piece).Where(c => c.EstCommun)
                                    .Select(c => VisiteDonneePiecesQuestionPiece.FromCritere(c)).ToList()
            };

            return r;
        }


        /// <summary>
        /// Builds a standalone Piece without touching any result; EstCouchage is not stored in the
        /// record, so it stays false.
        /// </summary>
        public IPiece ToPiece()
        {
            var p = new Piece()
            {
                Id = this.Id,
                Type = this.Type,
                Surface = this.Surface,
                Nom = this.Nom,
                EstHabitable = this.Habitable,
                NbCouchages=this.NbCouchages

            };

            return p;

        }

    }



    [XmlType]
    public class ListeVisiteDonneesQuestion
    {
        [XmlElement("Question")]
        public List<VisiteDonneesQuestion> Question { get; set; }
    }


    [XmlType]
    public class VisiteDonneesQuestion
    {
        [XmlAttribute]
        public eQuestion Id { get; set; }

        [XmlAttribute]
        public string Resultat { get; set; }

        public void ToQuestion(IInfoQuestion questionVM)
        {
            // Does nothing for a null target; the stored string goes straight to ResultatAsString.
            if (questionVM == null)
                return;

            questionVM.ResultatAsString = this.Resultat;
            questionVM.EstModifie = false;
        }

        public static VisiteDonneesQuestion FromQuestion(IInfoQuestion question)
        {
            var r = new VisiteDonneesQuestion()
            {
                Id = question.Type,
                Resultat = question.ResultatAsString
            };

            return r;
        }
    }
}
