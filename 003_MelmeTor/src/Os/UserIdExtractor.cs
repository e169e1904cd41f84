using System;
using MelmeTor.Model;

namespace MelmeTor.Os
{
    /// <summary>
    /// Tells the id of the user the licence and online services know this installation by. A
    /// configuration may replace how it is produced with <see cref="ExtractUserIdFunc"/>; by
    /// default it is the Windows account, domain and name.
    /// </summary>
    public class UserIdExtractor
    {
        public UserIdExtractor(Container container)
        {
            ExtractUserIdFunc = () => Environment.UserDomainName + @"\" + Environment.UserName;
        }

        public Func<string> ExtractUserIdFunc { get; set; }

        public string UserId()
        {
            return ExtractUserIdFunc();
        }
    }
}
