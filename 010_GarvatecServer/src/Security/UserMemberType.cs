/*
 * Plain data holder pairing an id and name with a caption and description.
 */
using System;

namespace Garvatec.Server.Security
{
    public class UserMemberType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
    }
}
