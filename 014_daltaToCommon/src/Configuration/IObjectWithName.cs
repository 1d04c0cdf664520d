/*
 * Contracts for objects that expose a name, and for objects that also expose a Type.
 */
using System;
using System.Configuration;

namespace daltaTo.Common.Configuration
{
    public interface IObjectWithName
    {
        string Name { get; }
    }

    public interface IObjectWithNameAndType : IObjectWithName
    {
        Type Type { get; }
    }
}
