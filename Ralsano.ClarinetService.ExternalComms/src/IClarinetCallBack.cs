/*
 * Callback contract that the service uses to push one-way RequestResult updates to clients.
 */
using System.ServiceModel;

namespace Ralsano.ClarinetService.ExternalComms
{
    public interface IClarinetCallBack
    {
        [OperationContract(IsOneWay = true)]
        void UpdateTaskStatus(RequestResult status);
    }
}
