/*
 * Builds and edits a SOAP envelope for a sick-leave record and signs its parts one block at a
 * time. A wsu:Id of the form ELN_{code}_{n}_doc or ELN_{code}_{n}_vk marks each block, and a
 * soapenv:actor ending in the same name marks its signature. The number n is 1 for the
 * hospital-breach block, 2 for the result block and 3 to 5 for treatment periods 1 to 3. Each Add
 * method normalizes the code held in the caller's settings and, when CheckSignedBlock finds the
 * block, removes it through UnsignBlock; it builds a new envelope with CreateStartXml when no XML
 * is left, appends the block and returns the text. The matching Sign method runs Add, reloads the
 * text and passes it to SecurityTools.SignXml with an actor and reference built from the same
 * name, so a block is always added before it is signed; SetPeriodsXml and SetBreakModetoXml add
 * unsigned blocks to an XmlDocument in place.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;
using MinoLor.Fss.Core.Crypto;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.Models;
using MinoLor.Fss.Dto.Models.Fss2;
using MinoLor.Fss.Dto.InternalModels;

namespace MinoLor.Fss.Core
{
    /// <summary>
    /// Класс работы с документами согласно версии 2 формата ФСС
    /// </summary>
    public static class SignFss2
    {
        /// <summary>
        /// Добавить к документу блок периода нетрудоспособности
        /// </summary>
        /// <param name="per">Документ для подписания</param>
        public static OperationResult<string> AddPeriodBlockToLnXml(SignPeriod per)
        {
            // Every failure below is caught at the end and returned as an error result instead of
            // propagating. This covers the exceptions thrown on purpose and the null references
            // raised by missing settings.
            try
            {
                // The code is normalized inside the caller's own settings object, so later names
                // and any later call with the same settings see the new value; for example, "1234
                // 5678-90" becomes "1234567890".
                per.Settings.LnCode = per.Settings.LnCode.Replace(" ", "").Replace("-", "");

                // Num 1 to 3 becomes block number Num + 2, that is 3 to 5, which are the only
                // period numbers UnsignBlock can remove.
                if ((per.Num < 1) || (per.Num > 3)) throw new Exception($"Номер периода (Num: {per.Num}) ЛН не может быть меньше 1 и больше 3");

                var strXml = per.Settings.LnXml;

                //При необходимости вычистить блок из уже имеющейся подписи
                if (CheckSignedBlock(per))
                {
                    // A block already present under this name is taken out first so it can be
                    // rebuilt; Num 2 gives BlockName "4_vk" when IsDoc is false and "4" when it is
                    // true. For a doctor block the whole period goes, together with its chairman
                    // data and signatures; for a commission block only the chairman part is
                    // stripped.
                    var blRes = UnsignBlock(new UnsignPart()
                    {
                        BlockName = $"{(per.Num + 2)}" + (per.IsDoc ? "" : "_vk"),
                        LnXml = strXml,
                        LnCode = per.Settings.LnCode
                    });
                    // If the old block cannot be removed, for instance because it exists without
                    // its signature, the errors are passed back and nothing is added.
                    if (blRes.Result != ResultType.Success)
                    {
                        return OperationResult<string>.Error(blRes.Errors);
                    }
                    else
                    {
                        // The XML without the old block replaces the caller's text for the rest of
                        // this call; an empty result sends the code on to build a new envelope.
                        strXml = blRes.Data;
                    }
                }

                // This check runs only after unsigning; a null OGRN makes Trim throw, and the
                // catch turns that into an error result too.
                if (per.Settings.Ogrn.Trim() == string.Empty) throw new Exception("Не указан ОГРН организации, формирующей запрос в ФСС");

                // Whitespace in supplied XML is kept so that text inside blocks that are already
                // signed stays exactly as it was when signed.
                var xml = new XmlDocument { PreserveWhitespace = true };

                if (string.IsNullOrEmpty(strXml))
                {
                    //Создание xml при условии, что по умолчанию не существует. После создания нужно пересоздавать 
                    //так, как сохранить получится только после закрытия конверта
                    strXml = CreateStartXml(per.Settings);
                    // The generated template is loaded without whitespace, so its indentation does
                    // not reach the output.
                    xml.PreserveWhitespace = false;
                }

                xml.LoadXml(strXml);

                // Name of the doctor's period block: code "1234567890" with Num 1 gives
                // "1234567890_3_doc" and the Id "ELN_1234567890_3_doc". The commission branch
                // looks up this same name.
                var name = $"{per.Settings.LnCode}_{(2 + per.Num)}_doc";

                if (per.IsDoc)
                {
                    // The XmlNodeList indexer yields null when no element matches, and that null
                    // becomes a readable error; the template always contains an empty
                    // treatPeriods.
                    var node = xml.GetElementsByTagName("treatPeriods")[0];
                    if(node == null) throw new Exception("Не найден блок treatPeriods");
                    // Appending through InnerXml reparses the container's content in the context
                    // of the node, so the wsu prefix declared on the envelope resolves.
                    // treatPeriod makes the eln types namespace the default for itself and its
                    // children. treatDt2 is left out when the end date is null, and text values
                    // are escaped.
                    node.InnerXml += "<treatFullPeriod><treatPeriod wsu:Id=\"ELN_" + EscapeXml(name) +
                        "\" xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" +
                        $"<treatDt1>{per.TreatDt1:yyyy-MM-dd}</treatDt1>" +
                        (per.TreatDt2 == null ? "" : $"<treatDt2>{per.TreatDt2.Value:yyyy-MM-dd}</treatDt2>") +
                        $"<treatDoctorRole>{EscapeXml(per.TreatDoctorRole)}</treatDoctorRole>" +
                        $"<treatDoctor>{EscapeXml(per.TreatDoctor)}</treatDoctor>" +
                        "</treatPeriod></treatFullPeriod>";

                    // The doctor branch ends here without a signature; SignPeriod signs the block
                    // afterwards.
                    return OperationResult<string>.Success(xml.OuterXml);
                }
                else
                {
                    // Commission block name for the same period, such as "1234567890_3_vk"; it
                    // marks the existing treatFullPeriod wrapper rather than a new element.
                    var name2 = $"{per.Settings.LnCode}_{(2 + per.Num)}_vk";

                    // Для работы с определением пространства имен 
                    var xmlns = new XmlNamespaceManager(xml.NameTable);
                    // используется для поиска по атрибуту wsu:id   
                    xmlns.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                    // Находим узел ELN_NAME_doc, к нему добавляем Id и атрибут
                    if (!(xml.SelectSingleNode("//*[@wsu:Id='ELN_" + name + "']", xmlns) is XmlElement xnode))
                        throw new Exception($"Некорректно сформирована подпись врача {per.Num} периода");

                    // Reaching this point means the doctor's treatPeriod for this period is
                    // already in the document, so a commission block can only follow its doctor
                    // block. The attribute is created with the wsu prefix and namespace so it
                    // serializes as wsu:Id.
                    var idAttr = xml.CreateAttribute("wsu", "Id", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                    idAttr.InnerText = "ELN_" + name2;

                    // The parent of treatPeriod is the treatFullPeriod wrapper written by the
                    // doctor branch or by SetPeriodsXml. The commission Id goes on this wrapper,
                    // so a reference to it spans the chairman data and the doctor's period beneath
                    // it.
                    var node = xnode.ParentNode as XmlElement;

                    // SetAttributeNode replaces a wsu:Id already on the wrapper instead of adding
                    // a second one.
                    node.SetAttributeNode(idAttr);
                    // Setting InnerXml replaces all children, so the old content is appended after
                    // the new elements to keep the doctor's treatPeriod. The resulting order is
                    // treatChairman, treatChairmanRole, treatPeriod.
                    node.InnerXml = "<treatChairman xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + EscapeXml(per.TreatChairman) +
                                    "</treatChairman><treatChairmanRole xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + EscapeXml(per.TreatChairmanRole) +
                                    "</treatChairmanRole>" + node.InnerXml;

                    return OperationResult<string>.Success(xml.OuterXml);
                }
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex);
            }
        }

        /// <summary>
        /// Подписать период (с добавлением блока периода)
        /// </summary>
        public static OperationResult<string> SignPeriod(SignPeriod per)
        {
            try
            {
                // The code is normalized here as well so the names built below match the Ids that
                // Add produces; the replacement is idempotent, so the second pass inside
                // AddPeriodBlockToLnXml changes nothing.
                per.Settings.LnCode = per.Settings.LnCode.Replace(" ", "").Replace("-", "");

                // When building the block fails, its result is returned unchanged by the else
                // branch and no signing is attempted.
                var res = AddPeriodBlockToLnXml(per);
             
                if (res.Result == ResultType.Success)
                {
                    // The text is reloaded with whitespace preserved so the layout produced by Add
                    // is not altered before signing.
                    var xml = new XmlDocument { PreserveWhitespace = true };
                    xml.LoadXml(res.Data);
                    var name = $"{per.Settings.LnCode}_{(2 + per.Num)}_doc";

                    if (per.IsDoc)
                    {
                        // Actor and Reference come from the same name as the block's wsu:Id.
                        // IsBlockSigned and UnsignBlock later find the signature by this actor, so
                        // these patterns must stay in step with theirs.
                        var actor = "http://eln.fss.ru/actor/doc/" + name;
                        var signAttrs = new SignAttributes()
                        {
                            CertNum = per.Settings.CertNum,
                            Actor = actor,
                            Reference = "ELN_" + name, //имя блока, который нужно подписывать
                            IsSysStore = per.Settings.IsDesktop
                        };

                        // The document is passed by ref and read back afterwards, so whatever
                        // instance SignXml leaves in the variable is the one serialized.
                        SecurityTools.SignXml(ref xml, signAttrs, per.DoctorInfo);
                        return OperationResult<string>.Success(xml.InnerXml);
                    }
                    else
                    {
                        // For a commission signature the reference is the vk Id that Add placed on
                        // the treatFullPeriod wrapper, not the doctor's treatPeriod.
                        var name2 = $"{per.Settings.LnCode}_{(2 + per.Num)}_vk";
                        var actor = "http://eln.fss.ru/actor/doc/" + name2;
                        var signAttrs = new SignAttributes()
                        {
                            CertNum = per.Settings.CertNum,
                            Actor = actor,
                            Reference = "ELN_" + name2,//имя блока, который нужно подписывать
                            IsSysStore = per.Settings.IsDesktop
                        };

                        //Подписание
                        SecurityTools.SignXml(ref xml, signAttrs, per.DoctorInfo);
                        return OperationResult<string>.Success(xml.InnerXml);
                    }
                }
                else
                    return res;
            }
            catch (Exception ex)
            {
                // Exceptions from loading the text or from SignXml become an error result.
                return OperationResult<string>.Error(ex);
            }
        }

        /// <summary>
        /// Добавить к документу блок режима ограничения посещения БЛ, в том числе приема на дому)
        /// </summary>
        /// <param name="signHospitalBreach">Документ для подписания</param>
        public static OperationResult<string> AddBreakModeBlockToLnXml(SignHospitalBreach signHospitalBreach)
        {
            try
            {
                // The code is normalized before CheckSignedBlock so the name it looks up matches
                // the Ids this class writes.
                signHospitalBreach.Settings.LnCode = signHospitalBreach.Settings.LnCode.Replace(" ", "").Replace("-", "");

                var strXml = signHospitalBreach.Settings.LnXml;

                //При необходимости вычистить блок из уже имеющейся подписи
                if (CheckSignedBlock(signHospitalBreach))
                {
                    // Block "1" is the hospital-breach block; UnsignBlock removes both the element
                    // and its signature before it is rebuilt.
                    var blRes = UnsignBlock(new UnsignPart()
                    {
                        BlockName = "1",
                        LnXml = strXml,
                        LnCode = signHospitalBreach.Settings.LnCode
                    });
                    if (blRes.Result != ResultType.Success)
                    {
                        return OperationResult<string>.Error(blRes.Errors);
                    }
                    else
                    {
                        strXml = blRes.Data;
                    }
                }

                signHospitalBreach.Settings.LnCode = signHospitalBreach.Settings.LnCode.Replace(" ", "").Replace("-", "");

                var xml = new XmlDocument { PreserveWhitespace = true };
                if (string.IsNullOrEmpty(strXml))
                {
                    //Создание xml при условии, что по умолчанию не существует. После создания нужно пересоздавать 
                    //так, как сохранить получится только после закрытия конверта
                    strXml = CreateStartXml(signHospitalBreach.Settings);
                    xml.PreserveWhitespace = false;
                }

                xml.LoadXml(strXml);

                // Code "1234567890" gives "1234567890_1_doc", the name SignBreakMode also builds
                // for the actor and reference.
                var name = signHospitalBreach.Settings.LnCode + "_1_doc";

                var res = new StringBuilder();

                // hospitalBreach declares no namespace of its own, so it takes the default
                // namespace in scope at row, while its two children are placed in the eln types
                // namespace.
                res.Append($"<hospitalBreach wsu:Id=\"ELN_{EscapeXml(name)}\">");
                res.Append($"<hospitalBreachCode xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" +
                    EscapeXml(signHospitalBreach.HospitalBreachCode) + "</hospitalBreachCode>");
                // Dates are always written as yyyy-MM-dd.
                res.Append($"<hospitalBreachDt xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" +
                        signHospitalBreach.HospitalBreachDt.ToString("yyyy-MM-dd") + "</hospitalBreachDt>");
                res.Append("</hospitalBreach>");

                // The first row element is used; the template holds exactly one.
                var nodes = xml.GetElementsByTagName("row");
                var node = nodes[0];
                if (node == null) throw new Exception("Не найден корневой блок row");
                // The block becomes the last child of row, after whatever row already contains.
                node.InnerXml += res.ToString();

                return OperationResult<string>.Success(xml.OuterXml);
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex);
            }
        }

        /// <summary>
        /// Подписать режим ограничения посещения БЛ, в том числе, приема на дому (с добавлением блока режима ограничения посещения БЛ, в том числе приема на дому)
        /// </summary>
        /// <param name="signHospitalBreach">Документ для подписания</param>
        public static OperationResult<string> SignBreakMode(SignHospitalBreach signHospitalBreach)
        {
            try
            {
                signHospitalBreach.Settings.LnCode = signHospitalBreach.Settings.LnCode.Replace(" ", "").Replace("-", "");

                var res = AddBreakModeBlockToLnXml(signHospitalBreach);

                if (res.Result == ResultType.Success)
                {
                    var xml = new XmlDocument { PreserveWhitespace = true };
                    xml.LoadXml(res.Data);
                    // This must match the name used in AddBreakModeBlockToLnXml so the actor and
                    // reference point at the appended hospitalBreach.
                    var name = signHospitalBreach.Settings.LnCode + "_1_doc";
                    var actor = "http://eln.fss.ru/actor/doc/" + name;
                    var signAttrs = new SignAttributes()
                    {
                        CertNum = signHospitalBreach.Settings.CertNum,
                        Actor = actor,
                        Reference = "ELN_" + name, //имя блока, который нужно подписывать
                        IsSysStore = signHospitalBreach.Settings.IsDesktop
                    };

                    SecurityTools.SignXml(ref xml, signAttrs, signHospitalBreach.DoctorInfo);
                    return OperationResult<string>.Success(xml.InnerXml);
                }
                else
                    return res;
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex);
            }
        }

        /// <summary>
        /// Добавить к документу блок результата ЭЛН
        /// </summary>
        /// <param name="res">Документ для подписания</param>
        public static OperationResult<string> AddLnResultBlockToLnXml(SignLnResult res)
        {
            try
            {
                res.Settings.LnCode = res.Settings.LnCode.Replace(" ", "").Replace("-", "");

                var strXml = res.Settings.LnXml;

                //При необходимости вычистить блок из уже имеющейся подписи
                if (CheckSignedBlock(res))
                {
                    // Block "2" is the result block; an existing result is removed with its
                    // signature before being rebuilt.
                    var blRes = UnsignBlock(new UnsignPart()
                    {
                        BlockName = "2",
                        LnXml = strXml,
                        LnCode = res.Settings.LnCode
                    });
                    if (blRes.Result != ResultType.Success)
                    {
                        return OperationResult<string>.Error(blRes.Errors);
                    }
                    else
                    {
                        strXml = blRes.Data;
                    }
                }

                var xml = new XmlDocument { PreserveWhitespace = true };
                if (string.IsNullOrEmpty(strXml))
                {
                    //Создание xml при условии, что по умолчанию не существует. После создания нужно пересоздавать 
                    //так, как сохранить получится только после закрытия конверта
                    strXml = CreateStartXml(res.Settings);
                    xml.PreserveWhitespace = false;
                }

                xml.LoadXml(strXml);

                // The replacement has no effect here because the code is already normalized; the
                // name becomes, for example, "1234567890_2_doc".
                var name = res.Settings.LnCode.Replace(" ", "").Replace("-", "") + "_2_doc";

                var res2 = new StringBuilder();

                res2.Append("<lnResult wsu:Id=\"ELN_" + EscapeXml(name) + "\">");
                // mseResult takes precedence: when it is set, returnDateLpu is ignored even if
                // given, and otherStateDt is written only alongside mseResult. With MseResult
                // empty and ReturnDateLpu and NextLnCode set, the block is lnResult holding
                // returnDateLpu followed by nextLnCode.
                if (!string.IsNullOrEmpty(res.MseResult))
                {
                    res2.Append("<mseResult xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + EscapeXml(res.MseResult) + "</mseResult>");
                    if(res.OtherStateDt != null)
                    {
                        res2.Append("<otherStateDt xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + res.OtherStateDt.Value.ToString("yyyy-MM-dd") + "</otherStateDt>");
                    }
                }
                else if (res.ReturnDateLpu != null)
                {
                    res2.Append("<returnDateLpu xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + res.ReturnDateLpu.Value.ToString("yyyy-MM-dd") + "</returnDateLpu>");
                }
                // nextLnCode does not depend on the branch above; when no value is set at all, the
                // block is an empty lnResult element.
                if (!string.IsNullOrEmpty(res.NextLnCode))
                {
                    res2.Append("<nextLnCode xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + EscapeXml(res.NextLnCode) + "</nextLnCode>");
                }
                res2.Append("</lnResult>");

                // There is no null check here; a document without row raises an exception, which
                // the catch returns as an error.
                xml.GetElementsByTagName("row")[0].InnerXml += res2.ToString();

                return OperationResult<string>.Success(xml.OuterXml);
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex);
            }
        }

        /// <summary>
        /// Подписать результат ЭЛН (с добавлением блока результата ЭЛН)
        /// </summary>
        /// <param name="res">Документ для подписания</param>
        public static OperationResult<string> SignLnResult(SignLnResult res)
        {
            try
            {
                res.Settings.LnCode = res.Settings.LnCode.Replace(" ", "").Replace("-", "");

                var resAdd = AddLnResultBlockToLnXml(res);

                if (resAdd.Result == ResultType.Success)
                {
                    var xml = new XmlDocument { PreserveWhitespace = true };
                    xml.LoadXml(resAdd.Data);
                    // This must match the name used in AddLnResultBlockToLnXml so the signature
                    // references the appended lnResult.
                    var name = res.Settings.LnCode + "_2_doc";

                    var actor = "http://eln.fss.ru/actor/doc/" + name;
                    var signAttrs = new SignAttributes()
                    {
                        CertNum = res.Settings.CertNum,
                        Actor = actor,
                        Reference = "ELN_" + name, //имя блока, который нужно подписывать
                        IsSysStore = res.Settings.IsDesktop
                    };

                    SecurityTools.SignXml(ref xml, signAttrs, res.DoctorInfo);
                    return OperationResult<string>.Success(xml.InnerXml);
                }
                else
                    return resAdd;
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex);
            }
        }

        #region Опросы блоков в Xml

        /// <summary>
        /// Проверка, есть ли блок результата в ЛН
        /// </summary>
        /// <param name="res">Данные по ЛН</param>
        public static bool CheckSignedBlock(SignLnResult res)
        {
            // Without supplied XML nothing can be present. The code in the settings is used as it
            // stands; the Add methods normalize it before calling.
            if (!string.IsNullOrEmpty(res.Settings.LnXml))
            {
                var blockName = res.Settings.LnCode + "_2_doc";
                return IsBlockSigned(res.Settings.LnXml, blockName);
            }
            return false;
        }

        /// <summary>
        /// Проверка, есть ли блок периода в ЛН
        /// </summary>
        /// <param name="per">Данные по ЛН</param>
        public static bool CheckSignedBlock(SignPeriod per)
        {
            if (!string.IsNullOrEmpty(per.Settings.LnXml))
            {
                // Code "1234567890" with Num 3 gives "1234567890_5_vk" when IsDoc is false and
                // "1234567890_5_doc" when it is true.
                var blockName = per.Settings.LnCode + "_" + (per.Num + 2).ToString() + (per.IsDoc ? "_doc" : "_vk");
                return IsBlockSigned(per.Settings.LnXml, blockName);
            }
            return false;
        }

        /// <summary>
        /// Проверка, есть ли блок режима ограничения посещения БЛ, в том числе приема на дому в ЛН
        /// </summary>
        /// <param name="signHospitalBreach">Данные по ЛН</param>
        public static bool CheckSignedBlock(SignHospitalBreach signHospitalBreach)
        {
            if (!string.IsNullOrEmpty(signHospitalBreach.Settings.LnXml))
            {
                var blockName = signHospitalBreach.Settings.LnCode + "_1_doc";
                return IsBlockSigned(signHospitalBreach.Settings.LnXml, blockName);
            }
            return false;
        }

        /// <summary>
        ///Проверка, есть ли блок результата в ЛН
        /// </summary>
        /// <param name="strXml">Контент ЛН</param>
        /// <param name="blockName">Имена блока</param>
        private static bool IsBlockSigned(string strXml, string blockName)
        {
            // The document is parsed only to search it, so whitespace handling does not matter
            // here.
            var doc = new XmlDocument();
            doc.LoadXml(strXml);

            // Для работы с определением пространства имен 
            var xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
            xmlns.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");

            // используется для атрибута wsu:id   
            var xbody = doc.SelectSingleNode("//*[@wsu:Id='ELN_" + blockName + "']", xmlns) as XmlElement;
            var xactor = doc.SelectSingleNode("//*[@soapenv:actor='http://eln.fss.ru/actor/doc/" + blockName + "']", xmlns) as XmlElement;

            // Finding either the block Id or the signature actor is enough to return true, so a
            // block that is present but unsigned counts too. UnsignBlock then reports an error for
            // it, since it needs to find both.
            if ((xactor == null) && (xbody == null)) return false;
            return true;
        }

        /// <summary>
        /// Экранирование значения для вставки в текст или атрибут xml
        /// </summary>
        private static string EscapeXml(object value)
        {
            // Convert.ToString gives an empty string for null, and SecurityElement.Escape replaces
            // <, >, &, " and ' with entities, so the result fits both element text and
            // double-quoted attribute values.
            return SecurityElement.Escape(Convert.ToString(value));
        }

        #endregion

        /// <summary>
        /// Before building the text, the method fills two settings fields as side effects. Version
        /// is always overwritten with "2.0", and VersionSoftware, only when empty, becomes the file
        /// version of the assembly running this code.
        /// </summary>
        public static string CreateStartXml(SignSettings settings)
        {
            settings.Version = "2.0";

            if (string.IsNullOrEmpty(settings.VersionSoftware))
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                var fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
                settings.VersionSoftware = fvi.FileVersion;
            }

            // The envelope declares the wsu prefix that appended blocks rely on and holds an empty
            // header. It also holds a row with wsu:Id ELN_{code} and an empty treatPeriods for
            // period blocks, and every inserted setting is escaped. Callers load this text with
            // whitespace not preserved, so the indentation is dropped.
            return "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" xmlns:wsu=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" signAlgorithm=\"urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256\">" +
                    "\n\t                    <soapenv:Header></soapenv:Header>" +
                    "\n\t                    <soapenv:Body>" +
		                "\n\t\t                    <prParseFilelnlpuRequest xmlns=\"http://www.fss.ru/integration/types/eln/mo/v01\" xmlns:ns2=\"http://www.fss.ru/integration/types/eln/v01\">" +
			                "\n\t\t\t                    <ogrn>" + EscapeXml(settings.Ogrn) + "</ogrn>" +
			                "\n\t\t\t                    <pXmlFile>" +
				                "\n\t\t\t\t                    <rowset ns2:author=\"" + EscapeXml(settings.Author) + "\" ns2:email=\"" + EscapeXml(settings.Email) + "\" ns2:phone=\"" + EscapeXml(settings.Phone) + "\" ns2:software=\"" + EscapeXml(settings.Software) + "\" ns2:version=\"" + EscapeXml(settings.Version) + "\" ns2:version_software=\"" + EscapeXml(settings.VersionSoftware) + "\">" +
					                "\n\t\t\t\t\t                    <row wsu:Id=\"ELN_" + EscapeXml(settings.LnCode) + "\">" +
                                        "\n                                            <treatPeriods></treatPeriods>" +
					                "\n\t\t\t\t\t                    </row>" +
				                "\n\t\t\t\t                    </rowset>" +
			                "\n\t\t\t                    </pXmlFile>" +
		                "\n\t\t                    </prParseFilelnlpuRequest>" +
	                "\n\t                    </soapenv:Body>" +
                    "\n                    </soapenv:Envelope>";
        }


        #region Снятие подписей

        /// <summary>
        /// Удаление подписи
        /// </summary>
        /// <param name="part">Блок документа</param>
        public static OperationResult<string> UnsignBlock(UnsignPart part)
        {
            try
            {
                // A missing block name or code is an error. A missing XML counts as nothing to
                // remove, as handled below.
                if (string.IsNullOrEmpty(part.BlockName))
                {
                    return OperationResult<string>.Error("Не введено значение параметра \"Наименование блока\"");
                }

                if (string.IsNullOrEmpty(part.LnCode))
                {
                    return OperationResult<string>.Error("Не введено значение параметра \"Номер ЭЛН\" ");
                }

                if (string.IsNullOrEmpty(part.LnXml))
                {
                    // The empty string returned here is what makes the Add methods build a new
                    // envelope.
                    return OperationResult<string>.Success(string.Empty); //подписей нет
                }

                // The code is normalized so the searched Ids match the ones the Add methods write.
                part.LnCode = part.LnCode.Replace(" ", "").Replace("-", "");

                var doc = new XmlDocument();

                doc.LoadXml(part.LnXml);

                // Для работы с определением пространства имен 
                var xmlns = new XmlNamespaceManager(doc.NameTable);
                xmlns.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                xmlns.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
                // The eln prefix is needed only to find the chairman elements in the _vk case.
                xmlns.AddNamespace("eln", "http://www.fss.ru/integration/types/eln/v01");

                // A BlockName that matches no case leaves the document unchanged and still returns
                // success.
                switch (part.BlockName)
                {
                    case "3":
                    case "4":
                    case "5":

                        // For a doctor period, the code looks up both the treatPeriod with the doc
                        // Id and the signature with the doc actor; BlockName "4" and code
                        // "1234567890" search for "ELN_1234567890_4_doc".
                        var xbody3 = doc.SelectSingleNode("//*[@wsu:Id='ELN_" + part.LnCode + "_" + part.BlockName + "_doc']", xmlns) as XmlElement;
                        var xactor3 = doc.SelectSingleNode("//*[@soapenv:actor='http://eln.fss.ru/actor/doc/" + part.LnCode + "_" + part.BlockName + "_doc']", xmlns) as XmlElement;

                        // If neither is found there is nothing to remove; if exactly one is found,
                        // the document is treated as malformed.
                        if (xactor3 == null && xbody3 == null)
                        {
                            return OperationResult<string>.Success(doc.InnerXml); //подписей нет
                        }
                        else if (xactor3 == null || xbody3 == null)
                        {
                            return OperationResult<string>.Error("Попытка снять неверно сформированную/несуществующую подпись \"Xml ЭЛН\" ");
                        }
                        else
                        {
                            // The whole treatFullPeriod wrapper around the treatPeriod is removed,
                            // which also drops any commission Id and chairman elements on it; then
                            // the doctor's signature element is removed.
                            xbody3.ParentNode.ParentNode.RemoveChild(xbody3.ParentNode);
                            xactor3.ParentNode.RemoveChild(xactor3);
                        }

                        //Снятие подписи по vk атрибуту для текущего периода

                        var xbodyVk = doc.SelectSingleNode("//*[@soapenv:actor='http://eln.fss.ru/actor/doc/" + part.LnCode + "_" + part.BlockName + "_vk']", xmlns) as XmlElement;

                        // The commission signature for this period referenced the wrapper that is
                        // now gone, so it is removed too when present.
                        if (xbodyVk != null)
                        {
                            var xroot = xbodyVk.ParentNode;
                            if(xroot != null)
                            {
                                xroot.RemoveChild(xbodyVk);
                            }
                        }

                        break;

                    // Here BlockName already ends in "_vk", so the search is for names such as
                    // "ELN_1234567890_4_vk", the wrapper marked by the commission branch.
                    case "3_vk":
                    case "4_vk":
                    case "5_vk":

                        //Снятие подписи по vk атрибуту для текущего периода
                        var xbodyVk1 = doc.SelectSingleNode(
                            "//*[@wsu:Id='ELN_" + part.LnCode + "_" + part.BlockName + "']",
                            xmlns) as XmlElement;

                        var xactor3V1 = doc.SelectSingleNode(
                            "//*[@soapenv:actor='http://eln.fss.ru/actor/doc/" + part.LnCode +
                            "_" + part.BlockName + "']", xmlns) as XmlElement;

                        if (xactor3V1 == null && xbodyVk1 == null)
                        {
                            return OperationResult<string>.Success(doc.InnerXml); //подписей нет
                        }
                        if (xactor3V1 == null || xbodyVk1 == null)
                        {
                            return OperationResult<string>.Error(
                                "Попытка снять неверно сформированную/несуществующую подпись \"Xml ЭЛН\" ");
                        }
                        else
                        {
                            // Only the commission part is undone: the wrapper loses all its
                            // attributes, including its wsu:Id, both chairman elements are removed
                            // and the commission signature is deleted. The doctor's treatPeriod
                            // and its signature stay.
                            xbodyVk1.RemoveAllAttributes();
                            xbodyVk1.RemoveChild(xbodyVk1.SelectSingleNode("./eln:treatChairmanRole", xmlns));
                            xbodyVk1.RemoveChild(xbodyVk1.SelectSingleNode("./eln:treatChairman", xmlns));

                            xactor3V1.ParentNode.RemoveChild(xactor3V1);
                        }
                        break;

                    //Срок освобождения
                    case "1":
                    //Решение иного органа/ФСС
                    case "2":
                        // Blocks 1 and 2 are standalone elements, so the block itself is removed
                        // along with its signature.
                        var xbody2 = doc.SelectSingleNode("//*[@wsu:Id='ELN_" + part.LnCode + "_" + part.BlockName + "_doc']",
                            xmlns) as XmlElement;

                        var xactor2 = doc.SelectSingleNode("//*[@soapenv:actor='http://eln.fss.ru/actor/doc/" + part.LnCode + "_" + part.BlockName + "_doc']",
                            xmlns) as XmlElement;

                        if (xactor2 == null && xbody2 == null)
                        {
                            return OperationResult<string>.Success(doc.InnerXml); //подписей нет
                        }
                        if (xactor2 == null || xbody2 == null)
                        {
                            return OperationResult<string>.Error("Попытка снять неверно сформированную/несуществующую подпись \"Xml ЭЛН\" ");
                        }
                        else
                        {
                            xactor2.ParentNode.RemoveChild(xactor2);
                            xbody2.ParentNode.RemoveChild(xbody2);
                        }
                        break;
                }

                return OperationResult<string>.Success(doc.InnerXml);
            }
            catch (Exception ex)
            {
                return OperationResult<string>.Error(ex);
            }
        }

        #endregion

        #region Редактирование не подписанных Xml блоков. Void

        /// <summary>
        /// Подписание врачебной комиссии
        /// </summary>
        /// <param name="xml">Xml-разметка данных ЭЛН</param>
        /// <param name="nwd">Данные для подписи спецификация взаимодействия 1.28</param>
        public static XmlDocument SetPeriodsXml(XmlDocument xml, Ln nwd)
        {
            // n counts from 1 in the order of TreatPeriods, so the first period gets block 3, as
            // in "{code}_3_doc". The code is used as given, without normalization.
            var n = 0;
            foreach (var per in nwd.TreatPeriods)
            {
                n++;
                var name = nwd.LnCode + "_" + Convert.ToString(2 + n) + "_doc";

                // Для работы с определением пространства имен 
                var xmlns = new System.Xml.XmlNamespaceManager(xml.NameTable);
                // используется для поиска по атрибуту wsu:id   
                xmlns.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                // Находим узел ELN_NAME_doc, к нему добавляем Id и атрибут
                if (!(xml.SelectSingleNode("//*[@wsu:Id='ELN_" + name + "']", xmlns) is XmlElement))
                {
                    // Only periods whose doc Id is not yet present are added, so existing periods,
                    // including their chairman data, stay as they are. A missing treatPeriods
                    // makes this line throw to the caller, since the indexer returns null.
                    xml.GetElementsByTagName("treatPeriods")[0].InnerXml += "<treatFullPeriod><treatPeriod wsu:Id=\"ELN_" + EscapeXml(name) +
                        "\" xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" +
                        $"<treatDt1>{per.TreatDt1:yyyy-MM-dd}</treatDt1>" +
                        (per.TreatDt2 == null ? "" : $"<treatDt2>{per.TreatDt2.Value:yyyy-MM-dd}</treatDt2>") +
                        $"<treatDoctorRole>{EscapeXml(per.TreatDoctorRole)}</treatDoctorRole>" +
                        $"<treatDoctor>{EscapeXml(per.TreatDoctor)}</treatDoctor>" +
                        "</treatPeriod></treatFullPeriod>";

                    // A period with a chairman is given its commission markup right away, just as
                    // AddPeriodBlockToLnXml does in its commission branch.
                    if (!string.IsNullOrEmpty(per.TreatChairman))
                    {
                        var name2 = nwd.LnCode + "_" + Convert.ToString(2 + n) + "_vk";

                        // The new treatPeriod is looked up again because the InnerXml append
                        // rebuilt the container's children.
                        var xnode = xml.SelectSingleNode("//*[@wsu:Id='ELN_" + name + "']", xmlns) as XmlElement;

                        var idAttr = xml.CreateAttribute("wsu", "Id", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
                        idAttr.InnerText = "ELN_" + name2;

                        var node = xnode.ParentNode as XmlElement;

                        node.SetAttributeNode(idAttr);
                        node.InnerXml = "<treatChairman xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + EscapeXml(per.TreatChairman) +
                                        "</treatChairman><treatChairmanRole xmlns=\"http://www.fss.ru/integration/types/eln/v01\">" + EscapeXml(per.TreatChairmanRole) +
                                        "</treatChairmanRole>" + node.InnerXml;
                    }
                }
            }
            // The same document instance is changed in place and returned; nothing is signed.
            return xml;
        }

        /// <summary>
        /// Подписание режима ограничения посещения БЛ, в том числе приема на дому
        /// </summary>
        /// <param name="xml">Xml-разметка данных ЭЛН</param>
        /// <param name="nwd">Данные для подписи спецификация взаимодействия 1.28</param>
        public static XmlDocument SetBreakModetoXml(XmlDocument xml, RequestSendLn nwd)
        {
            // Code "1234567890" gives "1234567890_1_doc"; the code is not normalized here.
            var name = nwd.LnCode + "_1_doc";

            // Для работы с определением пространства имен 
            var xmlns = new System.Xml.XmlNamespaceManager(xml.NameTable);
            // используется для поиска по атрибуту wsu:id   
            xmlns.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
            // Находим узел ELN_NAME_doc, к нему добавляем Id и атрибут
            if (!(xml.SelectSingleNode("//*[@wsu:Id='ELN_" + name + "']", xmlns) is XmlElement xnode))
            {
                // The block is added only when no element carries this Id yet, and otherwise the
                // document stays unchanged; a document without row throws to the caller.
                xml.GetElementsByTagName("row")[0].InnerXml += "<hospitalBreach wsu:Id=\"ELN_" + EscapeXml(name) + "\">" + $"<hospitalBreachCode xmlns=\"http://www.fss.ru/integration/types/eln/v01\">{EscapeXml(nwd.HospitalBreach.HospitalBreachCode)}</hospitalBreachCode>" +
                        $"<hospitalBreachDt xmlns=\"http://www.fss.ru/integration/types/eln/v01\">{nwd.HospitalBreach.HospitalBreachDt:yyyy-MM-dd}</hospitalBreachDt>" + "</hospitalBreach>";
            }

            // The same instance passed in is returned.
            return xml;
        }

        #endregion

    }
}
