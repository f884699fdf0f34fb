using System;

namespace ZENMETIX.Toolbox.Data.Flow
{
    /// <summary>
    /// Static class that provides a set of conditional methods that addresses different programing patterns.
    /// 
    /// Example:
    /// ConditionalInvoke.Invoke(() => Logger != null, () => Logger.WriteLog("test"));
    /// </summary>
    public static class ConditionalInvoke
    {
        public delegate bool ConditionDelegate ();
        public delegate void VoidExecutionDelegate();
        
        /// <summary>
        /// This delegate is defined to proceed a parameter. 
        /// It's like a pipe-filter in UNIX where the first filter in a pipe.
        /// </summary>
        /// <returns>Result of the pipe. In UNIx System this where | is processed.</returns>
        public delegate T ExecutionDelegateP1<T>(T param1);
        public delegate T ExecutionDelegate<out T> ();
        

        static public bool SaveExec (ConditionDelegate condition)
        {
            if (condition != null)
            {
                try
                {
                    return condition();
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }
        #region Simple conditional execution.
        /// <summary>
        /// Executes a void delegate when a condition is fulfilled 
        /// </summary>
        /// <param name="condition">Condition to check before the execution.This can be null.
        /// If null is given the action perfomed.
        /// </param>
        /// <param name="execute">Action to execute when the condition is true.</param>
        public static void Invoke (ConditionDelegate condition, VoidExecutionDelegate execute)
        {
            if (SaveExec(condition))
                execute();
        }

        /// <summary>
        /// Invokes an action if a condition is fulfilled  and return the result of the action or default(T) 
        /// if the condition isn't fullfilled.
        /// </summary>
        /// <typeparam name="T">Return type of the action.</typeparam>
        /// <param name="condition">Condition to check before the execution.This can be null.
        /// If null is given the action perfomed.
        /// </param>
        /// <param name="execute">The action to execute.</param>
        /// <returns>If condition is true (SaveExec(condition)) than the action's return value , if not its default(T) .</returns>
        /// 
        public static T Invoke<T> (ConditionDelegate condition, ExecutionDelegate<T> execute)
        {
            
            if (! SaveExec(condition))
                return default(T);

            return execute();
        }

        #endregion simple conditional execution.


        #region Combined conditional execution before and after.

        public static void Around (VoidExecutionDelegate before, VoidExecutionDelegate execute, VoidExecutionDelegate after)
        {
            if (before != null)
                before();

            execute();
            
            if (after != null)
                after();
        }

            /// <summary>
            /// Around performs a section of code execution like a BEGIN - END section. Each step receives 
            /// the result of the previous step. If before or after is "null" it is skipped.
            /// </summary>
            /// <param name="before">A method that should execute before. May be "null"</param>
            /// <param name="execute">A method that should be executed as body of the Around section.</param>
            /// <param name="after">A method that will be processd after the execute block. May be "null"</param>
            /// <param name="defValue">The value passed to the first executed step.</param>
            /// <returns>The result of the last executed step.</returns>
            public static T Around<T> (ExecutionDelegateP1<T> before, ExecutionDelegateP1<T> execute, ExecutionDelegateP1<T> after, T defValue = default(T))
            {
                var result = defValue;

                if (before != null)
                    result = before(result);

                result = execute(result);

                if (after != null)
                    result = after(result);

                return result;
            }
        #endregion combined around execution
    }
}
