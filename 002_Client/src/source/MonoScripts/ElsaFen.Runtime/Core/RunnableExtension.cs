/*
 * Adapts everyday delegate shapes (plain actions, actions with one or two captured arguments,
 * other runnables, `WaitUntil` and `Running` objects) into the `IEnumerator`-producing steps that
 * `ParallelRunnable` and `Runnable<T>` accept through `Execute` and `DoFinish`. Most overloads
 * wrap the caller's delegate in a closure or a local iterator, so the work runs only when the
 * builder reaches that step, not when the chain is assembled. A null action or handle turns its
 * step into one that ends at once. Exceptions thrown by wrapped actions are written to
 * `Client.Console`, and the `Runnable<T>` variants also store them with `SetResult`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElsaFen.Execute;

namespace ElsaFen
{
    public static class ParallelRunnableExtension
    {
        /// <summary>
        /// Adds another runnable as a parallel branch. The branch ends when that runnable's
        /// `Waitting()` enumeration finishes.
        /// </summary>
        public static Runnable<object> Execute( this ParallelRunnable builder, Runnable handle)
        {
            return builder.Execute(() =>
            {
                return RunnableExecute();
            });

            IEnumerator RunnableExecute()
            {
                // A null handle gives a branch that ends on its first step, instead of throwing
                // while the builder runs it.
                if (handle == null)
                {
                    yield break;
                }

                yield return handle.Waitting();
            }
        }

        public static Runnable<object> Execute<T>(this ParallelRunnable builder, Runnable<T> handle)
        {
            return builder.Execute(() =>
            {
                return RunnableExecute();
            });

            IEnumerator RunnableExecute()
            {
                if (handle == null)
                {
                    yield break;
                }

                yield return handle.Waitting();
            }
        }

        /// <summary>
        /// Wraps a synchronous finish callback in a one-step iterator. The callback runs once, when
        /// the iterator is first advanced.
        /// </summary>
        public static ParallelRunnable DoFinish(this ParallelRunnable builder, Action action)
        {
            return builder.DoFinish(() =>
            {
                return RunnableFinish();
            });

            IEnumerator RunnableFinish()
            {
                if(action!=null)
                {
                    // Failures here are only logged. Unlike the `Runnable<T>` variant further
                    // down, no result is set, so the finish step still counts as completed.
                    try
                    {
                        action();
                    }
                    catch(Exception e)
                    {
                        Client.Console.WriteError(e);
                    }
                }
                yield break;
            }
        }

        public static ParallelRunnable DoFinish<T>(this ParallelRunnable builder, Action<T> action, T args)
        {
            // This lambda returns nothing, so it binds to the `Action`-taking `DoFinish` above.
            // `args` is captured now and the exception logging is inherited from that overload.
            return builder.DoFinish(() => 
            {
                action(args);
            });
        }

        public static ParallelRunnable DoFinish<T,T2>(this ParallelRunnable builder, Action<T,T2> action, T args, T2 args2)
        {
            return builder.DoFinish(() =>
            {
                action(args,args2);
            });
        }

        /// <summary>
        /// Runs a whole runnable as the finish step. The parallel builder's finish waits until that
        /// runnable completes.
        /// </summary>
        public static ParallelRunnable DoFinish(this ParallelRunnable builder, Runnable handle)
        {
            return builder.DoFinish(() =>
            {
                return RunnableFinish();
            });

            IEnumerator RunnableFinish()
            {
                if (handle == null)
                {
                    yield break;
                }

                yield return handle.Waitting();
            }
        }
    }

    public static class RunnableExtension
    {
        public static Runnable Execute(this Runnable runnable, UnityEngine.WaitUntil wait)
        {
            return (Runnable)runnable.Execute(() => wait);
        }

        public static Runnable<T> Execute<T>(this Runnable<T> runnable, UnityEngine.WaitUntil wait)
        {
            return runnable.Execute(() => wait);
        }

        /// <summary>
        /// Delegates to the `Running` object's own `Runnable` member, so its enumeration starts
        /// only when this step is reached.
        /// </summary>
        public static Runnable Execute(this Runnable builder, Running running)
        {
            return (Runnable)builder.Execute(running.Runnable);
        }

        public static Runnable<T> Execute<T>(this Runnable<T> builder, Running running)
        {
            return builder.Execute(running.Runnable);
        }

        public static Runnable<T> Execute<T,T2>(this Runnable<T> builder, Func<T2, IEnumerator> func, T2 args)
        {
            return builder.Execute(() => func(args));
        }

        /// <summary>
        /// Passes `builder` into the step function, so the step can inspect or set results on the
        /// same runnable that is executing it.
        /// </summary>
        public static Runnable Execute<T2>(this Runnable builder, Func<Runnable, T2, IEnumerator> action, T2 args)
        {
            return (Runnable)builder.Execute(() => action(builder,args));
        }

        public static Runnable<T> Execute<T, T2>(this Runnable<T> builder, Func<Runnable<T>, T2, IEnumerator> action, T2 args)
        {
            return builder.Execute(() => action(builder, args));
        }

        public static Runnable<T> Execute<T, T2, T3>(this Runnable<T> builder, Func<Runnable<T>, T2,T3, IEnumerator> func, T2 args, T3 args2)
        {
            return builder.Execute(() => func(builder, args, args2));
        }

        public static Runnable<T> Execute<T>(this Runnable<T> builder, Func<Runnable<T>, IEnumerator> func)
        {
            return builder.Execute(() => func(builder));
        }

        /// <summary>
        /// `next(args)` is called only when this step runs. The inner runnable is therefore created
        /// late, after earlier steps have finished.
        /// </summary>
        public static Runnable<T> Execute<T,T2>(this Runnable<T> runnable, Func<T2,Runnable> next, T2 args)
        {
            return runnable.Execute(() => next(args).Waitting());
        }

        /// <summary>
        /// Turns a plain action into a step that runs it once and ends on its first advance.
        /// </summary>
        public static Runnable<T> Execute<T>(this Runnable<T> builder, Action action)
        {
            return builder.Execute(() =>
            {
                return RunnableExecute();
            });

            IEnumerator RunnableExecute()
            {
                if (action != null)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Client.Console.WriteError(e);
                        // Records the exception as the builder's result, so later checks on the
                        // runnable can see that this step failed.
                        builder.SetResult(e);
                    }
                }
                yield break;
            }
        }

        public static Runnable<T> Execute<T, T2>(this Runnable<T> builder, Runnable<T2> executed)
        {
            return builder.Execute(() =>
            {
                return executed.Waitting();
            });
        }

        /// <summary>
        /// The statement lambda binds to the `Action` overload above, which gives this callback the
        /// same logging and `SetResult` handling.
        /// </summary>
        public static Runnable<T> Execute<T>(this Runnable<T> builder, Action<Runnable<T>> action)
        {
            return builder.Execute(() =>
            {
                action(builder);
            });
        }

        public static Runnable<T> Execute<T, T2>(this Runnable<T> builder, Action<Runnable<T>,T2> action, T2 args)
        {
            return builder.Execute(() =>
            {
                action(builder,args);
            });
        }

        public static Runnable<T> Execute<T,T2,T3>(this Runnable<T> builder, Action<T2,T3> action, T2 args, T3 args2)
        {
            return builder.Execute(() =>
            {
                action(args, args2);
            });
        }

        /// <summary>
        /// Runs `func` only after `executed` finishes. `func` receives both runnables, so it can
        /// read `executed`'s outcome and write into `builder`.
        /// </summary>
        public static Runnable<T> Execute<T, T2, T3>(this Runnable<T> builder, Action<Runnable<T>, Runnable<T2>,T3> func, Runnable<T2> executed, T3 args)
        {
            return builder.Execute(() =>
            {
                return RunnableExecute();
            });

            IEnumerator RunnableExecute()
            {
                yield return executed.Waitting();

                // If `executed` failed, the step ends quietly. `func` is skipped and nothing is
                // written to `builder` here.
                if (!executed.EnsureExecutedSuccessful())
                {
                    yield break;
                }

                try
                {
                    func(builder,executed,args);
                }
                catch (Exception e)
                {
                    Client.Console.WriteError(e);
                    builder.SetResult(e);
                }
            }
        }
    }
}
