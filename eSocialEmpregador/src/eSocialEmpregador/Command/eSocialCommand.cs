/*
 * Two Prism DelegateCommand subclasses, one plain and one generic, drop any Execute call that
 * arrives less than one second after the last call that ran. This blocks repeated taps. Each
 * instance keeps its own timestamp, so two commands do not throttle each other.
 */
using Prism.Commands;
using System;

namespace eSocialEmpregador.Command
{
    public class eSocialCommand : DelegateCommand
    {
        readonly TimeSpan intervaloExecucao = new TimeSpan(0, 0, 1);

        /// <summary>
        /// It starts at DateTime.MinValue, so the gap on the first call is huge and that first call
        /// always runs.
        /// </summary>
        DateTime timestampUltimaExecucao;

        public eSocialCommand(Action executeMethod) : base(executeMethod)
        {

        }

        public eSocialCommand(Action executeMethod, Func<bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {

        }

        protected override void Execute(object parameter)
        {
            var timestampUltimaExecucaoPesquisa = DateTime.Now;
            // Example: a call runs at 10:00:00.0 and another comes at 10:00:00.6. The gap is 0.6
            // s, which is under 1 s, so the second call is ignored and the timestamp stays. A call
            // at 10:00:01.1 then runs.
            if ((timestampUltimaExecucaoPesquisa - timestampUltimaExecucao) < intervaloExecucao)
            {
                return;
            }

            base.Execute(parameter);
            // The time is taken before execution and stored only after base.Execute returns. If
            // the action throws, the timestamp is not updated and the next call is not throttled.
            timestampUltimaExecucao = timestampUltimaExecucaoPesquisa;
        }

    }
	
	public class ESocialCommand<T> : DelegateCommand<T>
	{
        readonly TimeSpan intervaloExecucao = new TimeSpan(0, 0, 1);

        DateTime timestampUltimaExecucao;

        public ESocialCommand(Action<T> executeMethod) : base(executeMethod)
        {

        }
        public ESocialCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {

        }

        protected override void Execute(object parameter)
        {
            var timestampUltimaExecucaoPesquisa = DateTime.Now;
            // Same throttle as the non-generic command, using this instance's own timestamp.
            if ((timestampUltimaExecucaoPesquisa - timestampUltimaExecucao) < intervaloExecucao)
            {
                return;
            }

            base.Execute(parameter);
            timestampUltimaExecucao = timestampUltimaExecucaoPesquisa;
        }
	}
}
