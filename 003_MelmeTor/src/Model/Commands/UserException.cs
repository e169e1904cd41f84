/*
 * Exception whose message is the given name.
 */
using System;
using MelmeTor.Extensions;

namespace MelmeTor.Model.Commands
{
  [Serializable]
  public class UserException : Exception
  {
    public UserException(string name) : base(name)
    {

    }
  }
}
