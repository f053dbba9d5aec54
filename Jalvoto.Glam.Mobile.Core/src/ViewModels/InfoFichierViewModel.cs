using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using System;
using System.IO;

namespace Jalvoto.Glam.Mobile.Core.ViewModels
{
    /// <summary>
    /// Display wrapper for a selected file path with an optional business object parsed from the
    /// file name.
    /// </summary>
    public  class InfoFichierViewModel
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="InfoFichierViewModel"/>.
        /// </summary>
        /// <param name="path">Chemin du sélectionné par l'utilisateur</param>
        /// <param name="o">Objet pré-rempli pouvant contenir des informations complémentaires</param>
        public InfoFichierViewModel(string path, ISerializableObject o = null)
        {
            this.Path = path;
            this.Business = o;
        }

        /// <summary>
        /// Obtient ou définie l'objet pouvant être associé au fichier
        /// </summary>
        /// <value>
        /// Objet métier pouvant être associé au fichier.
        /// Cet objet est composé d'informations contenu dans le nom du fichier.
        /// </value>
        public ISerializableObject Business { get; set; }

        /// <summary>
        /// Obtient ou intialise l'information construite à partir du 
        /// </summary>
        public string Infos
        {
            get
            {
                // When Business is null the null-conditional yields null, so Infos ends with the
                // two blank lines and nothing after them.
                return PathTronque + Environment.NewLine + Environment.NewLine+ Business?.Infos;
            }
        }

        /// <summary>
        /// Obtient ou définie le type du fichier.
        /// </summary>
        /// <value>
        /// Le type.
        /// </value>
        public eTypeFichier Type { get; set; }

        /// <summary>
        /// Obtient ou définie le chemin en fonction du type
        /// </summary>
        /// <value>
        /// Le chemin du fichier.
        /// </value>
        public string Path { get; set; }

        /// <summary>
        /// version du path pour l'affichage
        /// </summary>
        public string PathTronque
        {
            get
            {
                // GetFileName returns null for a null Path, so the Length check below would then
                // throw.
                string monFileName = System.IO.Path.GetFileName(Path);
                // Names up to 17 characters are shown whole; longer ones keep 8 leading and 8
                // trailing characters around an ellipsis, so "abcdefgh_report_12345678.docx"
                // becomes "abcdefgh…678.docx" style output of 17 characters.
                if (monFileName.Length <= 17)
                {
                    return monFileName;
                }
                else
                {
                    return monFileName.Substring(0, 8) + "…" + monFileName.Substring(monFileName.Length - 8);
                }
            }
        }

        /// <summary>
        /// enlève le path
        /// </summary>
        public string FileName
        {
            get
            {
                return System.IO.Path.GetFileName(Path);
            }
        }

        /// <summary>
        /// Obtient ou initialise la date du fichier
        /// </summary>
        /// <value>
        /// Date du fichier selectionné.
        /// </value>
        public DateTime DateMAJ { get; set; }

        /// <summary>
        /// Obtient ou initilialise la taille du fichier
        /// </summary>
        /// <value>
        /// La taille.
        /// </value>
        public long Taille { get; set; }

        /// <summary>
        /// Obtien ou initialise la taille du fichier en KO
        /// </summary>
        public long TailleKo
        {
            get
            {
                // Integer division truncates: 1023 bytes shows as 0 Ko, 2047 bytes as 1 Ko.
                return Taille / 1024;
            }
        }
    }
}
