using System;


namespace WebSocketSharp
{
    public class ErrorEventArgs : EventArgs
  {
    #region Private Fields

    private Exception _exception;
    private string    _message;

    #endregion

    #region Internal Constructors

    /// <summary>
    /// Chains to the two-argument constructor with a null exception, so Exception reads null.
    /// </summary>
    internal ErrorEventArgs (string message)
      : this (message, null)
    {
    }

    /// <summary>
    /// Both values are stored as given and are not checked. The constructors are internal, so only
    /// the library creates these.
    /// </summary>
    internal ErrorEventArgs (string message, Exception exception)
    {
      _message = message;
      _exception = exception;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the exception that caused the error if any.
    /// </summary>
    /// <value>
    /// An <see cref="Exception"/> that represents the error that occurred.
    /// </value>
    public Exception Exception {
      get {
        return _exception;
      }
    }

    /// <summary>
    /// Gets the error message.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the error message.
    /// </value>
    public string Message {
      get {
        return _message;
      }
    }

    #endregion
    }
}
