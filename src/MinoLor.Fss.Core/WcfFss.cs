/*
 * Sends requests to a SOAP service over HTTPS. Each public method loads settings into the shared
 * CallerContext, builds a fresh client through GetClient, makes one call and then closes the
 * client. The reply's status is turned into an OperationResult: status 1 means success. Otherwise,
 * errors in the first info row take priority over the top-level mess text. On any exception the
 * client is aborted, CallerContext is cleared and an error result is returned instead of throwing.
 * SendLnToFss and GetLnData copy request and response XML from the thread-static MessageContext
 * into their results.
 */
using MinoLor.Fss.Core.Behavior;
using MinoLor.Fss.Core.Crypto;
using MinoLor.Fss.Core.Fss2;
using MinoLor.Fss.Core.Tools;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.Models.Fss2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace MinoLor.Fss.Core
{
    public static class WcfFss
    {
        public static OperationResult<ResponseSendLn> SendLnToFss(RequestSendLn sendLn)
        {
            FileOperationsLnServiceClient client = null;
            try
            {
                // Clearing first keeps XML left over from an earlier call on this thread out of
                // this result.
                MessageContext.Clear();
                // This changes the caller's own request object, for example "9100 0000-01" becomes
                // "9100000001".
                sendLn.LnCode = sendLn.LnCode.Replace(" ", "").Replace("-", "");
                var xml = ResultResponse.GetLnXmlToSend(sendLn);

                xml = SignFss2.SetPeriodsXml(xml, sendLn);

                // The break-mode section is added only when a breach object with a non-empty code
                // exists, and only after the periods have been written into the XML.
                if (sendLn.HospitalBreach != null && !string.IsNullOrEmpty(sendLn.HospitalBreach.HospitalBreachCode))
                {
                    xml = SignFss2.SetBreakModetoXml(xml, sendLn);
                }
                // No fields are set on this request object; the built XML is stored in
                // CallerContext.SignedXml before the client call instead.
                var requestData = new PrParseFilelnlpuRequest();

                CallerContext.SignedXml = xml.InnerXml;
                // Settings must be assigned before GetClient, because its Url is read on the next
                // step.
                CallerContext.Settings = Crypto.SecurityTools.GetFssSettings(sendLn.Settings);
                CallerContext.IsDesktop = sendLn.Settings.IsDesktop;

                client = GetClient(CallerContext.Settings.Url);

                var responseData = client.PrParseFilelnlpu(requestData);
                // Close is reached only when the call returns; on an exception the catch calls
                // Abort, because Close on a faulted channel would throw again.
                client.Close();

                // The XML is captured before the status check, so both error returns and the
                // success return carry it.
                var result = new ResponseSendLn
                {
                    RequestXml = MessageContext.RequestXml,
                    ResponseXml = MessageContext.ResponseXml
                };

                if (responseData.status != 1)
                {
                    // Every null-conditional step yields null if a part is missing, and null > 0
                    // is false, so a reply without error rows falls back to mess.
                    if (responseData.info?.infoRowset?.FirstOrDefault()?.errors?.Length > 0)
                    {
                        return OperationResult<ResponseSendLn>.Error(ResultResponse.GetErrorsData(responseData.info.infoRowset[0].errors), result, responseData.requestId);
                    }
                    else
                    {
                        return OperationResult<ResponseSendLn>.Error(responseData.mess, result, responseData.requestId);
                    }
                }
                // This runs only for status 1 and reads the first info row without checking that
                // it exists.
                result.LnHash = responseData.info.infoRowset[0].lnHash;
                result.LnState = responseData.info.infoRowset[0].lnState;

                return OperationResult<ResponseSendLn>.Success(result, responseData.requestId);
            }
            catch (Exception e)
            {
                client?.Abort();

                // The XML is read before Clear below, which would erase it.
                var result = new ResponseSendLn
                {
                    RequestXml = MessageContext.RequestXml,
                    ResponseXml = MessageContext.ResponseXml
                };

                MessageContext.Clear();
                CallerContext.ClearCallerContext();
                // The text includes both the exception message and its stack trace; the request id
                // is empty because no reply was received.
                return OperationResult<ResponseSendLn>.Error($"Ошибка при отправке ЭЛН в ФСС. {e.Message}{e.StackTrace}", result, string.Empty);
            }
        }

        public static OperationResult<Ln> GetLnData(RequestGetLn getData)
        {
            FileOperationsLnServiceClient client = null;
            try
            {
                MessageContext.Clear();
                CallerContext.Settings = Crypto.SecurityTools.GetFssSettings(getData.Settings);
                CallerContext.IsDesktop = getData.Settings.IsDesktop;
                client = GetClient(CallerContext.Settings.Url);

                var requestData = new GetLNDataRequest
                {
                    lnCode = getData.Number.Replace(" ", ""),
                    ogrn = getData.Ogrn,
                    snils = getData.Snils.Replace(" ", "").Replace("-", "")
                };

                var result = client.GetLNData(requestData);
                client.Close();

                if (result.status == 1)
                {
                    // ParseLnXml builds the whole result, and the XML is attached afterwards to
                    // its Data.
                    var successResult = ResultResponse.ParseLnXml(result);
                    successResult.Data.ResponseXml = MessageContext.ResponseXml;
                    successResult.Data.RequestXml = MessageContext.RequestXml;
                    return successResult;
                }
                else
                {
                    var failedResult = new Ln
                    {
                        ResponseXml = MessageContext.ResponseXml,
                        RequestXml = MessageContext.RequestXml
                    };
                    return OperationResult<Ln>.Error(result.mess, failedResult, result.requestId);
                }
            }
            catch (Exception e)
            {
                client?.Abort();
                var result = new Ln
                {
                    ResponseXml = MessageContext.ResponseXml,
                    RequestXml = MessageContext.RequestXml
                };

                MessageContext.Clear();
                CallerContext.ClearCallerContext();
                return OperationResult<Ln>.Error(e, result);
            }
        }

        public static OperationResult<string[]> GetNewLnNumRange(RequestGetNewLnNumRange numRange)
        {
            FileOperationsLnServiceClient client = null;
            try
            {
                // Unlike the two methods above, this one neither clears nor reads MessageContext,
                // so its result carries no XML.
                CallerContext.Settings = Crypto.SecurityTools.GetFssSettings(numRange.Settings);
                CallerContext.IsDesktop = numRange.Settings.IsDesktop;
                client = GetClient(CallerContext.Settings.Url);
                var requestData = new GetNewLNNumRangeRequest
                {
                    cntLnNumbers = numRange.CntNumbers,
                    ogrn = numRange.Ogrn
                };

                var result = client.GetNewLNNumRange(requestData);
                client.Close();
                if (result.status == 1)
                {
                    return OperationResult<string[]>.Success(result.data, result.requestId);
                }
                else
                {
                    // With error rows present the returned data is null; otherwise result.data is
                    // passed along with mess even on failure.
                    if (result.info?.infoRowset?.FirstOrDefault()?.errors?.Length > 0)
                    {
                        return OperationResult<string[]>.Error(ResultResponse.GetErrorsData(result.info.infoRowset[0].errors), null, result.requestId);
                    }
                    return OperationResult<string[]>.Error(result.mess, result.data, result.requestId);
                }
            }
            catch (Exception e)
            {
                client?.Abort();
                CallerContext.ClearCallerContext();
                return OperationResult<string[]>.Error(e, null);
            }
        }

        public static OperationResult<string> DisableLn(RequestDisableLn disable)
        {
            FileOperationsLnServiceClient client = null;
            try
            {
                CallerContext.Settings = Crypto.SecurityTools.GetFssSettings(disable.Settings);
                CallerContext.IsDesktop = disable.Settings.IsDesktop;
                client = GetClient(CallerContext.Settings.Url);

                var requestData = new DisableLnRequest
                {
                    ogrn = disable.Ogrn,
                    lnCode = disable.Number,
                    reasonCode = disable.NotWorkDocDisableCode,
                    reason = disable.Reason ?? string.Empty,
                    snils = disable.Snils.Replace(" ", "").Replace("-", "")
                };

                var result = client.DisableLn(requestData);
                client.Close();
                if (result.status == 1)
                {
                    // On success the payload is the service's message text, not a structured
                    // value.
                    return OperationResult<string>.Success(result.mess, result.requestId);
                }
                else
                {
                    if (result.info?.infoRowset?.FirstOrDefault()?.errors?.Length > 0)
                    {
                        return OperationResult<string>.Error(ResultResponse.GetErrorsData(result.info.infoRowset[0].errors), null, result.requestId);
                    }
                    return OperationResult<string>.Error(result.mess, null, result.requestId);
                }
            }
            catch (Exception e)
            {
                client?.Abort();
                CallerContext.ClearCallerContext();
                return OperationResult<string>.Error(e, null);
            }
        }

        /// <summary>
        /// Each call gets a new client, and a missing url throws here, which every caller's catch
        /// turns into an error result.
        /// </summary>
        private static FileOperationsLnServiceClient GetClient(string url = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new Exception("Не указан адрес сервиса ФСС");
            }

            // Transport security mode needs an HTTPS address.
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);

            var endpoint = new EndpointAddress(url);

            var client = new FileOperationsLnServiceClient(binding, endpoint);
            client.Endpoint.Behaviors.Add(new FssEndpointBehavior());

            return client;
        }

        public static async Task<OperationResult<IEnumerable<ShortLn>>> GetLNListBySnilsAsync(RequestGetLNListBySnils get)
        {
            FileOperationsLnServiceClient client = null;
            try
            {
                // The synchronous service call runs on a pool thread, so CallerContext is set on
                // that thread. Exceptions from the lambda surface at this await and reach the
                // catch, and the closure shares client so the catch can abort it.
                return await Task.Run(async () =>
                {
                    CallerContext.Settings = Crypto.SecurityTools.GetFssSettings(get.Settings);
                    CallerContext.IsDesktop = get.Settings.IsDesktop;
                    client = GetClient(CallerContext.Settings.Url);

                    // The SNILS is sent as given here, without the space and hyphen removal done
                    // elsewhere.
                    var request = new GetLNListBySnilsRequest
                    {
                        snils = get.Snils,
                        ogrn = get.Ogrn
                    };

                    var resp = client.GetLNListBySnils(request);
                    client.Close();

                    if (resp.status == 1)
                    {
                        // The rows in resp.Data are converted through MappingProfile. That
                        // conversion is lazy, so mapping happens when the result is enumerated.
                        return OperationResult<IEnumerable<ShortLn>>.Success(await MappingProfile.ConvertRowListToShortListAsync(resp.Data.outRowsetLNListbySnils), resp.requestId);
                    }
                    else
                    {
                        if (resp.info?.infoRowset?.FirstOrDefault()?.errors?.Length > 0)
                        {
                            return OperationResult<IEnumerable<ShortLn>>.Error(ResultResponse.GetErrorsData(resp.info.infoRowset[0].errors), null, resp.requestId);
                        }
                        // Without error rows, any rows returned are still converted and sent back
                        // with the mess text.
                        return OperationResult<IEnumerable<ShortLn>>.Error(resp.mess, await MappingProfile.ConvertRowListToShortListAsync(resp.Data.outRowsetLNListbySnils), resp.requestId);
                    }
                });

            }
            catch (Exception e)
            {
                client?.Abort();
                CallerContext.ClearCallerContext();
                return OperationResult<IEnumerable<ShortLn>>.Error(e, null);
            }
        }
    }
}
