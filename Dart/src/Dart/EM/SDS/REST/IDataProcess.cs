/*
 * Contract for running a document search and returning the transformed results.
 */
using System.Collections.Generic;
using Dart.Models;
using EM.SDW;

namespace Dart.EM.SDS.REST
{
    public interface IDataProcess
    {
        List<TransformedData> SearchSDSV2(DocumentFilterModel searchParams);
    }
}
