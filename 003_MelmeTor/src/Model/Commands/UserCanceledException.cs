/*
 * Defines the cancellation exception that the exception guards treat specially. Each call to
 * Handle counts one catch and rethrows while the catch count is still within Rethrows. Throw()
 * uses Rethrows = 1: the first guard to handle it rethrows, and the second swallows it. With the
 * default constructor Rethrows is 0, so the first guard swallows it.
 */
using System;

namespace MelmeTor.Model.Commands
{
  [Serializable]
  public class UserCanceledException : Exception
  {
    public UserCanceledException()
    {
    }

    public UserCanceledException(int rethrows)
    {
      Rethrows = rethrows;
    }

    // use this one for rethrowing from ExceptionGuardCatchAndShowMessage
    public static void Throw()
    {
      throw new UserCanceledException(rethrows:1);
    }

    int m_Catches;
    public int Catches { get {return m_Catches;} private set {m_Catches = value;}}
    int m_Rethrows;
    public int Rethrows { get {return m_Rethrows;} private set {m_Rethrows = value;}}
    
    public void Handle()
    {
      var catches = Catches;
      Catches = catches + 1;
      
      // The comparison runs after the increment. For example, with Rethrows 1 the first call sees
      // 1 <= 1 and throws, and the second sees 2 <= 1 and returns.
      if(Catches <= Rethrows)
        throw this;
    }
  }
}
