// Stand-in for MvvmCross.Commands (MvvmCross package, not served here): IMvxCommand, MvxCommand,
// MvxCommand<T>, MvxAsyncCommand, MvxAsyncCommand<T>, real ICommands that the views bind
// (Command="{Binding ...}") and that the view models build from actions and tasks.
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
        void RaiseCanExecuteChanged();
    }

    /// <summary>What the commands share: the CanExecuteChanged event and the parameterless forms.</summary>
    public abstract class MvxCommandBase : IMvxCommand
    {
        /// <summary>
        /// These handlers are held strongly. MvvmCross commands by default keep their
        /// CanExecuteChanged handlers by weak reference, so a view subscribed here stays reachable
        /// through the command.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

        public bool CanExecute() => CanExecute(null);

        public void Execute() => Execute(null);

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Turns a command parameter into T: XAML hands strings ("True", "3"), the code typed values.
        /// </summary>
        internal static T ConvertParameter<T>(object parameter)
        {
            if (parameter is T typed)
                return typed;
            if (parameter == null)
                return default;

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (parameter is string text)
            {
                if (type.IsEnum)
                    return (T)Enum.Parse(type, text, true);
                var converter = TypeDescriptor.GetConverter(type);
                if (converter.CanConvertFrom(typeof(string)))
                    return (T)converter.ConvertFromInvariantString(text);
            }
            if (type.IsEnum)
                return (T)Enum.ToObject(type, parameter);
            return (T)Convert.ChangeType(parameter, type, CultureInfo.InvariantCulture);
        }
    }

    public class MvxCommand : MvxCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }
    }

    public class MvxCommand<T> : MvxCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute == null || _canExecute(ConvertParameter<T>(parameter));

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(ConvertParameter<T>(parameter));
        }
    }

    /// <summary>
    /// Runs a task. Unless concurrent executions are allowed, the command cannot execute again until
    /// the running task ends (CanExecuteChanged is raised at start and end).
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public bool IsRunning => _running > 0;

        protected abstract bool CanExecuteImpl(object parameter);
        protected abstract Task ExecuteImpl(object parameter);

        public override bool CanExecute(object parameter)
        {
            if (!_allowConcurrentExecutions && IsRunning)
                return false;
            return CanExecuteImpl(parameter);
        }

        public override async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter = null)
        {
            if (!CanExecute(parameter))
                return;

            _running++;
            if (!_allowConcurrentExecutions)
                RaiseCanExecuteChanged();
            try
            {
                await ExecuteImpl(parameter);
            }
            finally
            {
                _running--;
                if (!_allowConcurrentExecutions)
                    RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// There is no cancellation here. MvvmCross's async commands also accept a task that takes a
    /// CancellationToken and offer CancelExecution, which this stub lacks.
    /// </summary>
    public class MvxAsyncCommand : MvxAsyncCommandBase
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute();

        protected override Task ExecuteImpl(object parameter) => _execute();
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute(ConvertParameter<T>(parameter));

        protected override Task ExecuteImpl(object parameter) => _execute(ConvertParameter<T>(parameter));
    }
}
