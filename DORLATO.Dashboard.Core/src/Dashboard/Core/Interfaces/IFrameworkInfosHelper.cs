/*
 * Returns framework versions as an array of strings.
 */
using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IFrameworkInfosHelper
    {
        String[] GetVersions();
    }
}
