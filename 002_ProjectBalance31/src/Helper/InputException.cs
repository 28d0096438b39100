/*
 * Carries a user-facing message from a failed input check, so a catch can show ex.Message as it
 * stands.
 */
using System;

namespace ProjectBalance31.Helper
{
    /// <summary>
    /// 用户输入检查不通过时抛出，Message 即提示给用户的内容
    /// </summary>
    public class InputException : Exception
    {
        public InputException(string message) : base(message)
        {
        }
    }
}
