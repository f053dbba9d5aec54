/*
 * Wraps a file path and an optional business object for display, deriving a shortened name, the
 * plain file name and a size in kilobytes.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.ViewModels
{
	public class InfoFichierViewModel
	{
		public InfoFichierViewModel(string path, ISerializableObject? o = null)
		{
			Path = path;
			Business = o;
		}
		public ISerializableObject? Business { get; set; }
		public String Infos { get { return PathTronque + Environment.NewLine + Environment.NewLine + Business.Infos; } }
		public eTypeFichier Type { get; set; }
		public string Path { get; set; }
		public string PathTronque
		{
			get
			{
				string _Nom = System.IO.Path.GetFileName(this.Path);
				// Names of up to 17 characters are kept as they are; a 20-character name keeps its
				// first 8 and last 8 characters around an ellipsis, giving 17.
				if (_Nom.Length <= 8 + 8 + 1)
				{
					return _Nom;
				}
				else
				{
					return _Nom.Substring(0, 8) + '\u2026' + _Nom.Substring(_Nom.Length - 8);
				}
			}
		}
		public string FileName
		{
			get
			{
				return System.IO.Path.GetFileName(this.Path);
			}
		}

		public DateTime DateMAJ { get; set; }
		public Int64 Taille { get; set; }
		/// <summary>
		/// Integer division, so 1500 bytes gives 1.
		/// </summary>
		public Int64 TailleKo { get { return Taille / 1024; } }
	}
}
