// Stand-in for MvvmCross.Mvx (MvvmCross package, not served here): the static entry to the IoC
// container (Mvx.IoCProvider) that the start-up fills and the app resolves its services from.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        private static readonly IMvxIoCProvider _ioCProvider = new MvxIoCContainer();

        public static IMvxIoCProvider IoCProvider => _ioCProvider;
    }
}
