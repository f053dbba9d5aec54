/*
 * Declares an empty class whose only member is a parameterless constructor, so it carries no state
 * or behavior.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	public class Accueil
	{
		public Accueil()
		{
		}
	}
}
