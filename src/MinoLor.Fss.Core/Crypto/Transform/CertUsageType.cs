using System;

namespace MinoLor.Fss.Core.Crypto.Transform
{
    /// <summary>
    /// Типы доступных ключей сертификатов
    /// </summary>
    [Serializable]
    internal enum CertUsageType
    {
        /// <summary>
        /// Для проверки подписи
        /// </summary>
        Verification,
        /// <summary>
        /// Для расшифровывания файла
        /// </summary>
        Decryption
    }
}
