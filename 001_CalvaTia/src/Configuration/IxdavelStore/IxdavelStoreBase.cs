/*
 * Holds the configurators shared by the store configurations. Derived classes run this constructor
 * first and then append their own items to the same Items list.
 */
using System;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Library.Models;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.IxdavelStore
{
    public abstract class IxdavelStoreBase : Configuration
    {
        public IxdavelStoreBase(Container container) : base(container)
        {
            Items.AddRange(new IConfigurator[]
                           {
                               new ForceRegistrationWithBuiltInEmail(),
                               new ForceOnlineLicense(),
                               new IconPrefix("-ixdavel"),
                               new SetPreference<bool>(container, DefaultContent.PREFERENCE_INSTALL_DEFAULT_CONTENT, false),
                               new UserIdExtractorFunc(() => Guid.NewGuid().ToString())
                           });
        }
    }
}
