// Stands in for the platform's file picker and for its reading of the picked file. The user types
// the path of the file in a prompt, as a file dialog would let them choose it. MAUI's build for
// plain .NET reads no file (FileResult.OpenReadAsync goes to an internal platform method that
// throws there), so the picked file is a FileResult whose platform read opens the file on disk:
// that one method of the platform build is supplied here, on a type made at run time.
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Maui.Storage;

namespace MauiHost
{
    sealed class HostFilePicker : IFilePicker
    {
        static readonly Lazy<Type> FichierLocal = new(() =>
        {
            var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("MauiHost.Fichiers"), AssemblyBuilderAccess.Run);
            assembly.SetCustomAttribute(new CustomAttributeBuilder(typeof(System.Runtime.CompilerServices.IgnoresAccessChecksToAttribute).GetConstructor([typeof(string)]),
                [typeof(FileBase).Assembly.GetName().Name]));
            var type = assembly.DefineDynamicModule("Fichiers").DefineType("FichierLocal", TypeAttributes.Public | TypeAttributes.Sealed, typeof(FileResult));
            var il = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, [typeof(string)]).GetILGenerator();
            il.Emit(OpCodes.Ldarg_0); il.Emit(OpCodes.Ldarg_1); il.Emit(OpCodes.Call, typeof(FileResult).GetConstructor([typeof(string)])); il.Emit(OpCodes.Ret);
            var lire = type.DefineMethod("PlatformOpenReadAsync", MethodAttributes.Assembly | MethodAttributes.Virtual | MethodAttributes.HideBySig, typeof(Task<Stream>), Type.EmptyTypes);
            il = lire.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0); il.Emit(OpCodes.Call, typeof(FileBase).GetProperty(nameof(FileBase.FullPath)).GetMethod);
            il.Emit(OpCodes.Call, typeof(File).GetMethod(nameof(File.OpenRead), [typeof(string)]));
            il.Emit(OpCodes.Call, typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(typeof(Stream)));
            il.Emit(OpCodes.Ret);
            type.DefineMethodOverride(lire, typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.Instance | BindingFlags.NonPublic));
            return type.CreateType();
        });

        public async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var chemin = await Application.Current.Windows[0].Page.DisplayPromptAsync(options?.PickerTitle ?? "Ouvrir", "Chemin du fichier", "Ouvrir", "Annuler");
            return string.IsNullOrWhiteSpace(chemin) || !File.Exists(chemin.Trim()) ? null
                : (FileResult)Activator.CreateInstance(FichierLocal.Value, Path.GetFullPath(chemin.Trim()));
        }

        public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) =>
            await PickAsync(options) is { } fichier ? [fichier] : [];
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Lets the run-time type above override the platform method that MAUI keeps internal.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    sealed class IgnoresAccessChecksToAttribute(string assemblyName) : Attribute
    {
        public string AssemblyName { get; } = assemblyName;
    }
}
