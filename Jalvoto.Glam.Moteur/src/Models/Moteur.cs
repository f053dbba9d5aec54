using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur.Models
{
    /// <summary>
    /// Classe mère de toutes les éléments de la grille
    /// </summary>
    [XmlRoot("Criteres")]
    [XmlType("Criteres")]
    public class Criteres
    {
        /// <summary>
        /// Liste des critères
        /// </summary>
        [XmlElement("Critere")]
        public List<Critere> Items { get; set; }
    }
    /// <summary>
    /// Le critère niveau 1
    /// </summary>
    [XmlType]
    public class Critere
    {
        /// <summary>
        /// A criterion is displayed by default unless the XML gives Affichage.
        /// </summary>
        public Critere() : base() {
            Affichage = 1;
        }
        /// <summary>
        /// Question du critère
        /// </summary>
        [XmlElement]
        public string Libelle { get; set; }
        /// <summary>
        /// Libellé court du critère
        /// </summary>
        [XmlElement]
        public string LibelleCourt { get; set; }
        /// <summary>
        /// Aide du critère
        /// </summary>
        [XmlElement]
        public string Aide { get; set; }
        /// <summary>
        /// Numéro du critère
        /// </summary>
        [XmlAttribute]
        public int Numero { get; set; }
        /// <summary>
        /// Numéro du chapitre
        /// </summary>
        [XmlAttribute]
        public int NumeroChapitre { get; set; }
        /// <summary>
        /// Chapitre du critère
        /// </summary>
        [XmlAttribute]
        public string Chapitre { get; set; }
        /// <summary>
        /// Nombre de points
        /// </summary>
        [XmlAttribute]
        public int NbPoints { get; set; }

        /// <summary>
        /// Statut1 to Statut5 give the status of the criterion for rating levels 1 to 5.
        /// </summary>
        [XmlAttribute]
        public eStatutCritere Statut1 { get; set; }
        [XmlAttribute]
        public eStatutCritere Statut2 { get; set; }
        [XmlAttribute]
        public eStatutCritere Statut3 { get; set; }
        [XmlAttribute]
        public eStatutCritere Statut4 { get; set; }
        [XmlAttribute]
        public eStatutCritere Statut5 { get; set; }

        [XmlAttribute]
        public int Affichage { get; set; }
        /// <summary>
        /// Filtre correspond au code de la catégorie 
        /// </summary>
        [XmlAttribute]
        public eAttributCategorie Categorie { get; set; }

        /// <summary>
        /// Built once on first read; the status values are copied in then, so later changes to
        /// Statut1 to Statut5 do not show here.
        /// </summary>
        private Dictionary<int, eStatutCritere> _StatutParCategorie;
        [XmlIgnore]
        public Dictionary<int, eStatutCritere> StatutParCategorie
        {
            get
            {
                if (_StatutParCategorie == null)
                {
                    _StatutParCategorie = new Dictionary<int, eStatutCritere>() {
                            { 1, Statut1 }, { 2, Statut2 }, { 3, Statut3 }, { 4, Statut4 }, { 5, Statut5 }
                        };
                }

                return _StatutParCategorie;
            }
        }


        /// <summary>
        /// A separate dictionary from StatutParCategorie, so editing one leaves the statuses read
        /// from the XML in the other.
        /// </summary>
        private Dictionary<int, eStatutCritere> _StatutParCategorieInitial;
        [XmlIgnore]
        public Dictionary<int, eStatutCritere> StatutParCategorieInitial
        {
            get
            {
                if (_StatutParCategorieInitial == null)
                {
                    _StatutParCategorieInitial = new Dictionary<int, eStatutCritere>() {
                            { 1, Statut1 }, { 2, Statut2 }, { 3, Statut3 }, { 4, Statut4 }, { 5, Statut5 }
                        };
                }

                return _StatutParCategorieInitial;
            }
        }

        /// <summary>
        /// Liste des critères mineurs
        /// </summary>
        public List<Critere> Mineurs { get; set; }
        /// <summary>
        /// Liste des critères majeurs
        /// </summary>
        public List<Critere> Majeurs { get; set; }
        /// <summary>
        /// Liste des sous-critères
        /// </summary>
        public List<Critere> Criteres { get; set; }
    }
}
