using System;
using System.Windows.Input;

namespace PelriBex.NaviTiR.Base {
    /// <summary>
    /// 命令操作辅助类
    /// </summary>
    public class DelegateCommand : ICommand {
        readonly Action<object> executeAction;
        readonly Func<object, bool> canExecuteFunc;

        /// <summary>
        /// 可用状态改变
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="execute">命令项</param>
        public DelegateCommand(Action<object> execute)
            :this(execute, null) {
        }

        /// <summary>
        ///构造
        /// </summary>
        /// <param name="execute">命令项</param>
        /// <param name="canExecute">是否可用函数</param>
        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute) {
            if(execute == null)
                return;
            executeAction = execute;
            canExecuteFunc = canExecute;
        }

        /// <summary>
        /// 命令是否可用
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>是或否</returns>
        public bool CanExecute(object parameter) {
            if(canExecuteFunc != null)
                return canExecuteFunc(parameter);
            return true;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="parameter">参数</param>
        public void Execute(object parameter) {
            if(executeAction != null)
                executeAction(parameter);
        }
    }
}
