/*
 * Declares Identification, an empty class in the navigation namespace with no fields, properties
 * or methods.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extension;
using MvvmCross.Commands;
using Newtonsoft.Json;
using Serilog;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	public class Identification
	{

	}

}
