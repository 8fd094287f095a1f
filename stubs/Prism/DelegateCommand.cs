// Stand-in for Prism.Commands.DelegateCommand (package Prism.Core, not served here): the members the wizard calls.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;
        private Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            // Unlike Prism, this stub does not throw ArgumentNullException when either delegate is
            // null.
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return this.canExecuteMethod();
        }

        public void Execute(object parameter)
        {
            this.executeMethod();
        }

        public void RaiseCanExecuteChanged()
        {
            // Raises the event on the calling thread, unlike Prism, which posts it to the captured
            // synchronization context.
            this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises CanExecuteChanged whenever the owner of the property raises PropertyChanged for it.</summary>
        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            var member = (MemberExpression)propertyExpression.Body;
            var owner = (INotifyPropertyChanged)Expression.Lambda<Func<object>>(member.Expression).Compile()();
            owner.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == member.Member.Name)
                {
                    this.RaiseCanExecuteChanged();
                }
            };
            return this;
        }

        /// <summary>Takes the value of a bool property as CanExecute and observes it.</summary>
        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            this.canExecuteMethod = canExecuteExpression.Compile();
            return this.ObservesProperty(canExecuteExpression);
        }
    }
}
