/*
 * Converts sick-leave (ЭЛН) records in both directions between the Fss2 service types and the
 * application's DTOs. On the inbound side, ParseLnXml copies a service response row into an Ln. It
 * hands nested arrays to GetServData and GetPeriodsData, and turns a failed status into an
 * OperationResult error through GetErrorsData. On the outbound side, GetLnXmlToSend loads a
 * starting XML document, or has SignFss2 create one. It then appends the row content that
 * ConvertLnToXml builds from a RequestSendLn, using GetRowsetRowServFullDatas for the care
 * entries. The class holds no state, and both XML paths expect a "row" element to be present.
 */
using AutoMapper;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.Models.Fss2;
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PrParseFilelnlpuRequest = MinoLor.Fss.Core.Fss2.PrParseFilelnlpuRequest;
using Rowset = MinoLor.Fss.Core.Fss2.Rowset;
using RowsetRow = MinoLor.Fss.Core.Fss2.RowsetRow;

namespace MinoLor.Fss.Core
{
    /// <summary>
    /// Stateless static mapper; every method builds new objects from its argument and keeps nothing
    /// between calls.
    /// </summary>
    public static class ResultResponse
    {
        /// <summary>
        /// Метод обработки входных данных ЭЛН
        /// </summary>
        public static OperationResult<Ln> ParseLnXml(Fss2.FileOperationsLnUserGetLNDataOut lnDataOut)
        {
            // Any failure below is rethrown as a plain Exception that keeps only the original
            // message text. This includes the explicit null check, the ArgumentNullException and
            // null dereferences in nested mapping, so callers cannot tell these cases apart by
            // exception type.
            try
            {
                if (lnDataOut == null)
                {
                    throw new Exception("Ошибка в ответе сервиса ФСС. Получена пустая модель данных ЭЛН");
                }

                Ln ln = new Ln();

                // Any status other than 1 skips the mapping and goes to one of the two error
                // branches below, each carrying the requestId.
                if (lnDataOut.status == 1)// вернулся успешный результат запроса в ФСС
                {
                    // data and outRowset are dereferenced without checks. If either is null, a
                    // NullReferenceException is raised and converted by the catch block, just like
                    // a missing responseRow.
                    Fss2.ResponseRow responseRow = lnDataOut.data.outRowset.responseRow ?? throw new ArgumentNullException("lnDataOut.data.outRowset.responseRow");
                    ln.Snils = responseRow.snils;
                    ln.Surname = responseRow.surname;
                    ln.Name = responseRow.name;
                    ln.Patronymic = responseRow.patronymic;
                    ln.PrimaryFlag = responseRow.primaryFlag;
                    ln.LnCode = responseRow.lnCode;
                    ln.PrevLnCode = responseRow.prevLnCode;
                    ln.DuplicateFlag = responseRow.duplicateFlag;
                    ln.PreviouslyIssuedCode = responseRow.previouslyIssuedCode;

                    // XmlSerializer sets each XxxSpecified flag when the optional element was
                    // present. When a flag is false, the matching Ln property keeps its default,
                    // so an absent value is never copied over as the type's zero value.
                    if (responseRow.writtenAgreementFlagSpecified)
                    {
                        ln.WrittenAgreementFlag = responseRow.writtenAgreementFlag;
                    }

                    ln.LnDate = responseRow.lnDate;
                    ln.LpuName = responseRow.lpuName;
                    ln.LpuAddress = responseRow.lpuAddress;
                    ln.LpuOgrn = responseRow.lpuOgrn;
                    ln.IdMo = responseRow.idMo;
                    ln.Birthday = responseRow.birthday;
                    ln.Gender = responseRow.gender;
                    ln.Reason1 = responseRow.reason1;
                    ln.Reason2 = responseRow.reason2;
                    ln.Diagnos = responseRow.diagnos;

                    if (responseRow.date1Specified)
                    {
                        ln.Date1 = responseRow.date1;
                    }

                    if (responseRow.date2Specified)
                    {
                        ln.Date2 = responseRow.date2;
                    }

                    ln.VoucherNo = responseRow.voucherNo;
                    ln.VoucherOgrn = responseRow.voucherOgrn;

                    // GetServData reads Length on its argument, so this check is what lets a
                    // response without care data leave ln.ServData unset instead of failing.
                    if (responseRow.servData != null)
                    {
                        ln.ServData = GetServData(responseRow.servData);
                    }

                    if (responseRow.pregn12wFlagSpecified)
                    {
                        ln.Pregn12WFlag = responseRow.pregn12wFlag;
                    }

                    if (responseRow.hospitalDt1Specified)
                    {
                        ln.HospitalDt1 = responseRow.hospitalDt1;
                    }

                    if (responseRow.hospitalDt2Specified)
                    {
                        ln.HospitalDt2 = responseRow.hospitalDt2;
                    }

                    if (responseRow.hospitalBreach != null)
                    {
                        ln.HospitalBreach = new HospitalBreach();
                        ln.HospitalBreach.HospitalBreachDt = responseRow.hospitalBreach.hospitalBreachDt;
                        // A missing breach code becomes an empty string, so consumers of
                        // HospitalBreach never see null for the code.
                        ln.HospitalBreach.HospitalBreachCode = responseRow.hospitalBreach.hospitalBreachCode ?? string.Empty;
                    }

                    if (responseRow.mseDt1Specified)
                    {
                        ln.MseDt1 = responseRow.mseDt1;
                    }

                    if (responseRow.mseDt2Specified)
                    {
                        ln.MseDt2 = responseRow.mseDt2;
                    }

                    if (responseRow.mseDt3Specified)
                    {
                        ln.MseDt3 = responseRow.mseDt3;
                    }

                    if (responseRow.mseInvalidGroupSpecified)
                    {
                        ln.MseInvalidGroup = responseRow.mseInvalidGroup;
                    }

                    if (responseRow.lnResult != null)
                    {
                        ln.LnResult = new LnResult();
                        // As with the breach code, missing mseResult and nextLnCode values become
                        // empty strings rather than null.
                        ln.LnResult.MseResult = responseRow.lnResult.mseResult ?? string.Empty;

                        if (responseRow.lnResult.otherStateDtSpecified)
                        {
                            ln.LnResult.OtherStateDt = responseRow.lnResult.otherStateDt;
                        }

                        if (responseRow.lnResult.returnDateLpuSpecified)
                        {
                            ln.LnResult.ReturnDateLpu = responseRow.lnResult.returnDateLpu;
                        }

                        ln.LnResult.NextLnCode = responseRow.lnResult.nextLnCode ?? string.Empty;
                    }

                    ln.LnHash = responseRow.lnHash;
                    ln.LnState = responseRow.lnState;
                    // Unlike servData, treatPeriods is passed without a null check. A response
                    // lacking periods makes GetPeriodsData throw, which fails the whole parse.
                    ln.TreatPeriods = GetPeriodsData(responseRow.treatPeriods);

                    if (responseRow.intermittentMethodFlagSpecified)
                    {
                        ln.IntermittentMethodFlag = responseRow.intermittentMethodFlag;
                    }

                    ln.MseInvalidLoss = responseRow.mseInvalidLoss;

                    // The service's requestId travels with the result, so it can be traced both on
                    // success and on error.
                    return OperationResult<Ln>.Success(ln, lnDataOut.requestId);
                }
                else if (lnDataOut.info?.infoRowset?.FirstOrDefault()?.errors?.Length > 0)
                {
                    // Only the first infoRowset entry's errors are reported; any further entries
                    // are ignored. The null-conditional chain above yields null when any link is
                    // missing, and null > 0 is false. That case falls through to the free-text
                    // mess branch.
                    return OperationResult<Ln>.Error(GetErrorsData(lnDataOut.info.infoRowset[0].errors), null, lnDataOut.requestId);
                }
                else
                {
                    // Fallback when the status is not success and there is no structured error
                    // list: the service's own message text becomes the error.
                    return OperationResult<Ln>.Error(lnDataOut.mess, null, lnDataOut.requestId);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка чтения данных ЭЛН из ФСС. " + e.Message);
            }
        }

        /// <summary>
        /// Преобразование модели ошибок ЭЛН в модель ошибок ответа
        /// </summary>
        public static Error[] GetErrorsData(Fss2.InfoInfoRowError[] responseData)
        {
            try
            {
                // The output array is sized to the input and filled in order, one Error per
                // service error. A null input array throws on Length. Each message is errCode, a
                // space, then errMess; for example, errCode "E1" with errMess "text" gives "E1
                // text".
                Error[] errors = new Error[responseData.Length];
                int i = 0;

                foreach (Fss2.InfoInfoRowError lnErrorResponseRow in responseData)
                {
                    errors[i] = new Error()
                    {
                        Message = lnErrorResponseRow.errCode + " " + lnErrorResponseRow.errMess,
                    };
                    i++;
                }

                return errors;
            }
            catch (Exception e)
            {
                throw new Exception($"Ошибка чтения блока периодов. {e.Message}", e);
            }
        }

        /// <summary>
        /// Преобразование модели данных по уходу ЭЛН в модель данных по уходу ответа
        /// </summary>
        public static ServData[] GetServData(Fss2.ResponseRowServFullData[] responseData)
        {
            try
            {
                // One-to-one copy of the care entries. Only birthday uses its Specified flag; when
                // it is false, Birthday becomes null instead of the serializer's default date. A
                // null element in the array throws and is rewrapped below.
                ServData[] servDatas = new ServData[responseData.Length];
                int i = 0;
                foreach (Fss2.ResponseRowServFullData lnServDataResponseRow in responseData)
                {
                    servDatas[i] =
                    new ServData()
                    {
                        Surname = lnServDataResponseRow.surname,
                        Name = lnServDataResponseRow.name,
                        Patronymic = lnServDataResponseRow.patronymic,
                        Birthday = lnServDataResponseRow.birthdaySpecified ? lnServDataResponseRow.birthday : (DateTime?)null,
                        Reason1 = lnServDataResponseRow.reason1,
                        Snils = lnServDataResponseRow.snils,
                        Diagnosis = lnServDataResponseRow.diagnosis,
                        ServDt1 = lnServDataResponseRow.servDt1,
                        ServDt2 = lnServDataResponseRow.servDt2,
                        ServRelationCode = lnServDataResponseRow.servRelationCode,
                        TreatmentType = lnServDataResponseRow.treatmentType
                    };
                    i++;
                }

                return servDatas;
            }
            catch (Exception e)
            {
                throw new Exception($"Ошибка чтения блока данных по уходу. {e.Message}", e);
            }
        }

        /// <summary>
        /// Преобразование модели периодов ЭЛН в модель периодов ответа
        /// </summary>
        public static Period[] GetPeriodsData(Fss2.TreatFullPeriodMo[] responseData)
        {
            try
            {
                // Each period reads its nested treatPeriod directly, so every entry must carry
                // one; otherwise the call throws. An unspecified treatDt2 maps to null, while
                // treatDt1 is always copied.
                Period[] periods = new Period[responseData.Length];
                int i = 0;
                foreach (Fss2.TreatFullPeriodMo lnPeriodResponseRow in responseData)
                {
                    periods[i] =
                        new Period()
                        {
                            TreatChairman = lnPeriodResponseRow.treatChairman,
                            TreatChairmanRole = lnPeriodResponseRow.treatChairmanRole,
                            IdDoctor = lnPeriodResponseRow.treatPeriod.idDoctor,
                            TreatDoctor = lnPeriodResponseRow.treatPeriod.treatDoctor,
                            TreatDoctorRole = lnPeriodResponseRow.treatPeriod.treatDoctorRole,
                            TreatDt1 = lnPeriodResponseRow.treatPeriod.treatDt1,
                            TreatDt2 = lnPeriodResponseRow.treatPeriod.treatDt2Specified ? lnPeriodResponseRow.treatPeriod.treatDt2 : (DateTime?)null
                        };
                    i++;
                }

                return periods;
            }
            catch (Exception e)
            {
                throw new Exception($"Ошибка чтения блока периодов. {e.Message}", e);
            }
        }

        /// <summary>
        /// Метод получения xml по данным ЭЛН
        /// </summary>
        public static string ConvertLnToXml(RequestSendLn doi)
        {
            try
            {
                // The full request wrapper is built only so that XmlSerializer can produce the row
                // element. The method returns just that row's inner XML, not the whole document.
                PrParseFilelnlpuRequest prParseFilelnlpuRequest = new PrParseFilelnlpuRequest();
                prParseFilelnlpuRequest.pXmlFile = new Core.Fss2.PrParseFilelnlpuRequestPXmlFile();

                // Optional dates pass only if their year is strictly between 1900 and 2222. A year
                // of 1900 or 2222 is dropped, while 1901 is kept. The hospital dates use a
                // placeholder of the first day of 1900 together with a Specified flag, so the
                // placeholder is not emitted when the flag is false. Empty strings become null so
                // the serializer treats them as absent. A missing WrittenAgreementFlag is sent as
                // true. A missing MseInvalidLoss is sent as 0 with its Specified flag off.
                Rowset rowset = new Rowset { row = new[] { new RowsetRow() { birthday = doi.Birthday,
                                        date1 = doi.Date1.HasValue && doi.Date1.Value.Year > 1900 && doi.Date1.Value.Year < 2222 ? doi.Date1 : null,
                                        date2 = doi.Date2.HasValue && doi.Date2.Value.Year > 1900 && doi.Date2.Value.Year < 2222 ? doi.Date2 : null,
                                        diagnos = string.IsNullOrEmpty(doi.Diagnos) ? null : doi.Diagnos,
                                        duplicateFlag = doi.DuplicateFlag,
                                        gender = doi.Gender,
                                        hospitalDt1 = doi.HospitalDt1 ?? new DateTime(1900, 1, 1),
                                        hospitalDt1Specified = doi.HospitalDt1.HasValue && doi.HospitalDt1.Value.Year > 1900 && doi.HospitalDt1.Value.Year < 2222,
                                        hospitalDt2 = doi.HospitalDt2 ?? new DateTime(1900, 1, 1),
                                        hospitalDt2Specified = doi.HospitalDt2.HasValue && doi.HospitalDt2.Value.Year > 1900 && doi.HospitalDt2.Value.Year < 2222,
                                        idMo = doi.IdMo,
                                        intermittentMethodFlag = doi.IntermittentMethodFlag ?? false,
                                        intermittentMethodFlagSpecified = doi.IntermittentMethodFlag.HasValue,
                                        lnCode = doi.LnCode,
                                        lnDate = doi.LnDate,
                                        lnHash = doi.LnHash,
                                        lnState = doi.LnState,
                                        lpuAddress = doi.LpuAddress,
                                        lpuName = doi.LpuName,
                                        lpuOgrn = doi.LpuOgrn,
                                        mseDt1 = doi.MseDt1.HasValue && doi.MseDt1.Value.Year > 1900 && doi.MseDt1.Value.Year < 2222 ? doi.MseDt1 : null,
                                        mseDt2 = doi.MseDt2.HasValue && doi.MseDt2.Value.Year > 1900 && doi.MseDt2.Value.Year < 2222 ? doi.MseDt2 : null,
                                        mseDt3 = doi.MseDt3.HasValue && doi.MseDt3.Value.Year > 1900 && doi.MseDt3.Value.Year < 2222 ? doi.MseDt3 : null,
                                        mseInvalidGroup = doi.MseInvalidGroup,
                                        name = doi.Name,
                                        patronymic = string.IsNullOrEmpty(doi.Patronymic) ? null : doi.Patronymic,
                                        surname = doi.Surname,
                                        prevLnCode = string.IsNullOrEmpty(doi.PrevLnCode) ? null : doi.PrevLnCode,
                                        previouslyIssuedCode = string.IsNullOrEmpty(doi.PreviouslyIssuedCode) ? null : doi.PreviouslyIssuedCode,
                                        primaryFlag = doi.PrimaryFlag,
                                        reason1 = string.IsNullOrEmpty(doi.Reason1) ? null : doi.Reason1,
                                        reason2 = string.IsNullOrEmpty(doi.Reason2) ? null : doi.Reason2,
                                        servData = GetRowsetRowServFullDatas(doi.ServData),
                                        snils = doi.Snils,
                                        unconditional = doi.UnconditionalFlag,
                                        voucherNo = string.IsNullOrEmpty(doi.VoucherNo) ? null : doi.VoucherNo,
                                        voucherOgrn = string.IsNullOrEmpty(doi.VoucherOgrn) ? null : doi.VoucherOgrn,
                                        writtenAgreementFlag = doi.WrittenAgreementFlag ?? true,
                                        mseInvalidLoss = doi.MseInvalidLoss ?? 0,
                                        mseInvalidLossSpecified = doi.MseInvalidLoss != null
                } } };
                prParseFilelnlpuRequest.pXmlFile.rowset = rowset;

                // A new serializer for the request type is created on every call.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PrParseFilelnlpuRequest));

                string lnXml = "";

                // The serializer writes through an XmlWriter into an in-memory StringWriter. The
                // resulting text is read back inside the inner using block, right after Serialize
                // returns.
                using (StringWriter strWriter = new StringWriter())
                {
                    using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(strWriter))
                    {
                        xmlSerializer.Serialize(xmlWriter, prParseFilelnlpuRequest);
                        lnXml = strWriter.ToString();
                    }
                }

                // Whitespace is preserved so that the inner XML returned below keeps the
                // serializer's text unchanged.
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument
                {
                    PreserveWhitespace = true
                };

                xmlDocument.LoadXml(lnXml);
                // Takes the first element named "row" in the serialized request and returns only
                // its child markup. This lets GetLnXmlToSend splice the fields into a different
                // document's row element.
                return xmlDocument.GetElementsByTagName("row")[0].InnerXml;
            }
            catch (Exception e)
            {
                // Unlike the other wrappers here, this one keeps the original exception as the
                // inner exception.
                throw new Exception("Ошибка при формирования xml по данным ЭЛН", e);
            }
        }

        /// <summary>
        /// Maps the DTO care entries back to service rows in the same order. A null or empty input
        /// returns null, so the row carries no servData element at all rather than an empty one.
        /// </summary>
        public static Fss2.RowsetRowServFullData[] GetRowsetRowServFullDatas(Dto.Models.Fss2.ServData[] servData)
        {
            if (servData == null || servData.Length == 0) { return null; }

            int i = 0;
            Fss2.RowsetRowServFullData[] rowsetRowServFullDatas = new Fss2.RowsetRowServFullData[servData.Length];

            foreach (Dto.Models.Fss2.ServData sd in servData)
            {
                // A missing birthday is sent as a placeholder date of the first day of 1900 with
                // birthdaySpecified false, which mirrors how GetServData reads it back.
                rowsetRowServFullDatas[i] = new Fss2.RowsetRowServFullData()
                {
                    reason1 = sd.Reason1,
                    surname = sd.Surname,
                    name = sd.Name,
                    patronymic = sd.Patronymic,
                    birthdaySpecified = sd.Birthday.HasValue,
                    birthday = sd.Birthday ?? new DateTime(1900, 1, 1),
                    servDt1 = sd.ServDt1,
                    servDt2 = sd.ServDt2,
                    snils = sd.Snils,
                    servRelationCode = sd.ServRelationCode,
                    treatmentType = sd.TreatmentType,
                    diagnosis = sd.Diagnosis
                };
                i++;
            }

            return rowsetRowServFullDatas;
        }

        /// <summary>
        /// Метод получения модели данных ЭЛЛН, приготовленных для отправки
        /// </summary>
        public static System.Xml.XmlDocument GetLnXmlToSend(RequestSendLn doi)
        {
            try
            {
                // When the request carries no XML, a starting document is created in which only
                // LnCode and Ogrn are filled and the other signing fields are empty.
                if (string.IsNullOrEmpty(doi.LnXml))
                {
                    SignSettings signSettings = new SignSettings()
                    {
                        Author = "",
                        CertNum = "",
                        Email = "",
                        LnCode = doi.LnCode,
                        Ogrn = doi.LpuOgrn,
                        Phone = ""
                    };

                    // The generated starting XML is stored back on doi, so the caller's object is
                    // modified. Later calls with the same object reuse that text instead of
                    // creating it again.
                    doi.LnXml = SignFss2.CreateStartXml(settings: signSettings);
                }

                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument
                {
                    PreserveWhitespace = true
                };

                xmlDocument.LoadXml(doi.LnXml);
                // The converted fields are appended after any content already inside the first row
                // element. Because doi.LnXml still holds the text from before the append, calling
                // again with the same doi appends the fields once, not twice. If the starting XML
                // has no row element, the indexer returns null and the assignment throws.
                xmlDocument.GetElementsByTagName("row")[0].InnerXml += ConvertLnToXml(doi: doi);
                return xmlDocument;
            }
            catch (Exception e)
            {
                // Like ParseLnXml, this rethrows with only the message text of the original
                // failure.
                throw new Exception($"Ошибка при подготовке xml с данными ЛН к отправке: {e.Message}");
            }
        }
    }
}
