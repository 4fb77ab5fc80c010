/*
 * Defines an assembly-level attribute that records one domain name, set in the constructor and
 * read-only outside it.
 */
using System;

namespace Qualara.Core.ServiceImpl.Attributes
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ServiceDomainAttribute : Attribute
    {
        public string DomainName { get; private set; }

        public ServiceDomainAttribute(string domainName) {
            DomainName = domainName;
        }
    }
}
