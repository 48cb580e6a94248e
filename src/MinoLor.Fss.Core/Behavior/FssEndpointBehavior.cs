/*
 * Adds a new FssMessageInspector to the client runtime of each endpoint this behavior is applied
 * to, so that endpoint's outgoing requests and incoming replies pass through the inspector. The
 * service-side, binding-parameter and validation hooks do nothing.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace MinoLor.Fss.Core.Behavior
{
    /// <summary>
    /// Поведение точки доступа к сервису ФСС: подключает перехватчик запроса/ответа
    /// </summary>
    internal class FssEndpointBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new FssMessageInspector());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
