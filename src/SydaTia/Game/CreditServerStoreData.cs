/*
 * Holds a name, phone and address record tied to one store key. The record is filled either from a
 * server retrieve response or from local input. Each change is flagged dirty through the shared
 * recorder owned by GameInfoDataMgr.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class CreditServerStoreData : DataDirtyHandler
    {
        private string m_StoreKey = "server_store_key";
        public string m_Name = "";
        public string m_Phone = "";
        public string m_Adress = "";

        public CreditServerStoreData()
        {
            SetDirtyRecorder (GameInfoDataMgr.dataDirtyRecorder);
        }

        public string GetStoreKey()
        {
            return m_StoreKey;
        }


        /// <summary>
        /// A response is accepted only when it is non-null, carries the OK code, has a data payload
        /// and has a key equal to m_StoreKey. Its value must also split on commas into exactly
        /// three parts: "a,b,c" sets name, phone and address, while "a,b,c,d" or a value without
        /// commas changes nothing. Only on success is the change event sent and the data marked
        /// dirty.
        /// </summary>
        public void UpdateInfo(CreditHttpPortData.Retrieve_Data.DataReceive data)
        {
            if (data != null && data.code == (int)CreditResponseDataCode.CODE_OK && data.data != null && data.data.key == m_StoreKey)
            {
                string value = data.data.value;

                if (!string.IsNullOrEmpty(value))
                {
                    string[] infos = value.Split(',');
                    if (infos.Length == 3)
                    {
                        m_Name = infos[0];
                        m_Phone = infos[1];
                        m_Adress = infos[2];

                        TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditStoreDataChange);
                        SetDataDirty();
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty argument keeps the current field, so one field can be updated alone. The
        /// data is marked dirty even when every argument was empty.
        /// </summary>
        public void SetValue(string name, string phone, string adress)
        {
            if (!string.IsNullOrEmpty(name))
            {
                m_Name = name;
            }
            if (!string.IsNullOrEmpty(phone))
            {
                m_Phone = phone;
            }
            if (!string.IsNullOrEmpty(adress))
            {
                m_Adress = adress;
            }

            SetDataDirty();
            RecordReport();
        }

        void RecordReport()
        {

        }
    }
}
