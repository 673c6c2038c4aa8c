/*
 * Checks that delayed work queued from a worker thread runs on the thread of the dispatcher the
 * execution context was built with.
 */
using System.Threading;
using System.Windows.Threading;
using Infragistics.Controls.DataSource;
using Xunit;

namespace DataVisualization.Tests
{
	public class ExecutionContextTests
	{
		[Fact]
		public void DelayedWorkFromAWorkerThreadRunsOnTheContextsDispatcher()
		{
			Dispatcher dispatcher = null;
			var ready = new ManualResetEventSlim();
			// This thread owns the dispatcher and runs its loop, and ready is set once the
			// dispatcher exists, so the context is never built with null.
			var thread = new Thread(() =>
			{
				dispatcher = Dispatcher.CurrentDispatcher;
				ready.Set();
				Dispatcher.Run();
			});
			thread.IsBackground = true;
			thread.Start();
			ready.Wait();

			var context = new XamlDispatcherDataSourceExecutionContext(dispatcher);
			var ran = new ManualResetEventSlim();
			Thread ranOn = null;
			var worker = new Thread(() => context.ExecuteDelayed(() => { ranOn = Thread.CurrentThread; ran.Set(); }, 10));
			worker.Start();
			worker.Join();

			Assert.True(ran.Wait(5000));
			// The worker has already ended, so the Same check shows that the callback ran on the
			// dispatcher thread.
			Assert.Same(thread, ranOn);
			dispatcher.InvokeShutdown();
		}
	}
}
