/*
 * Blocks the calling thread on an async delegate that is started on the thread pool under the
 * default scheduler, instead of on the caller's context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace eSocialeEmpregador.Helpers
{
	public static class AsyncHelper
	{
		private static readonly TaskFactory _taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

		public static TResult RunSync<TResult>(Func<Task<TResult>> func)
		{
			// Unwrap yields the inner task from StartNew, and GetResult rethrows its exception
			// unwrapped rather than as an AggregateException.
			return _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
		}

		public static void RunSync(Func<Task> func)
		{
			_taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
		}
	}
}
