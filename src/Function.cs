/*
 * Calls a delegate again after it throws, until a call succeeds or the attempts run out.
 * maxRetries counts total calls, not extra ones, and the do-while loop makes at least one call
 * even when it is zero or negative. The value-returning form throws a new exception at the end;
 * the void form throws the last exception it caught.
 */
using System;

namespace WelraLix.ExcelAddIn
{
    public static class Function
    {
        public static T Try<T>(Func<T> function, int maxRetries = 1, int sleep = 0)
        {
            bool error = false;
            int count = 0;
            do
            {
                try
                {
                    // A successful call returns at once, so error is only ever true when the loop
                    // condition is checked.
                    return function.Invoke();
                }
                catch (Exception)
                {
                    error = true;
                    count++;
                }
            } while (error && count < maxRetries);
            // Reached after count equals maxRetries; none of the caught exceptions is attached to
            // this one.
            throw new Exception("Try Failed");
        }

        /// <summary>
        /// Returns after the first call that does not throw. After maxRetries failures it rethrows
        /// the last exception. Waits sleep milliseconds after each failed call.
        /// </summary>
        public static void Try(Action function, int maxRetries = 1, int sleep = 0)
        {
            bool error = false;
            int count = 0;
            // Always replaced before the throw, since the body runs at least once and the throw is
            // reached only after a catch.
            Exception ex = new Exception();
            do
            {
                try
                {
                    function.Invoke();
                    return;
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    error = true;
                    count++;
                    // With maxRetries 3 and sleep 100, three failures mean three calls and 300 ms
                    // of waiting before the throw.
                    System.Threading.Thread.Sleep(sleep);
                    ex = ce;
                }
                catch (Exception e)
                {
                    error = true;
                    count++;
                    System.Threading.Thread.Sleep(sleep);
                    ex = e;
                }
            } while (error && count < maxRetries);
            throw ex;
        }
    }
}
