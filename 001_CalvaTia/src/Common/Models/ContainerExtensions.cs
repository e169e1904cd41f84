/*
 * Temporarily suppresses every check-reminder command registered in the container, passing 60 to
 * each one's SuppressTemporary.
 */
using CalvaTia.Proofing.Commands;
using MelmeTor.Model;

namespace CalvaTia.Common.Models
{
    public static class ContainerExtensions
    {
        public static void SuppressCheckReminder(this Container container)
        {
            foreach (var checker in container.CommandsByType<CommandShowNotifierCheckReminder>())
            {
                checker.SuppressTemporary(60);
            }
        }
    }
}
