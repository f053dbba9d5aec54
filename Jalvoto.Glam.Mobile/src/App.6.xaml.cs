using Microsoft.Maui.Controls;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Localization;
using Serilog;
using System.Data.Common;

namespace Jalvoto.Glam.Mobile
{
    public partial class App : Application
    {
    }
}
