/*
 * Keeps the state of the current job for MQTT under one lock, runs a timed loop that publishes
 * that state and the device's values to a broker, and connects this view model to a CAM output
 * module and its device. Job callers write the state through SetMQTTJobStatus, SetMQTTJobResult
 * and SetMQTTJobDonePercent, and MQTTHelperTask reads it through MQTTJobData once per cycle.
 * Device values are published only after SetCAMOutputModule has stored the module and fetched the
 * active CAM device. DisposeUnmanagedResources releases the COM references and the unit-sink
 * registration that SetCAMOutputModule acquires. The remaining methods show device dialogs and
 * update access level, titles and queue filling values, notifying bindings only when a value
 * changes.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using GALDEVIO.Zaldavex.OutputWPF.View;
using CAMInterOpLib;
using CAMDeviceLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using ArionInterOpTypesLib;
using System.Threading.Tasks;
using System.Threading;
using System.Globalization;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using System.Text;
using System.Linq;
using UnitMgrLib;
using _ETypeOfOutputDevice = CAMDeviceLib._ETypeOfOutputDevice;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM : ViewModelBase, IDeviceVM, IUnitSinkObj
    {
        #region COM DISPOSE
        /// <summary>
        /// Releases each COM reference that is still held and nulls every field, so a second call
        /// finds nothing left to release.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            if (m_pI3DPrintformData != null)
            {
                Marshal.ReleaseComObject(m_pI3DPrintformData);
            }
            m_pI3DPrintformData = null;

            if (m_pOutputModule != null)
            {
                Marshal.ReleaseComObject(m_pOutputModule);
            }
            m_pOutputModule = null;

            if (m_pCAMDevice != null)
            {
                Marshal.ReleaseComObject(m_pCAMDevice);
            }
            m_pCAMDevice = null;

            if (m_pUnitManager != null)
            {
                // The view model unregisters itself as a unit sink before the manager is released,
                // because the manager still holds this object in its list until then.
                m_pUnitManager.RemoveUnitSinkObjFromList(this);
                Marshal.ReleaseComObject(m_pUnitManager);
            }
            m_pUnitManager = null;
        }
        #endregion

        #region MQTT
        /// <summary>
        /// Both reading and writing go through m_LockMQTTData, the same lock the Set methods below
        /// use, so the publish loop never sees a half-updated job record.
        /// </summary>
        private SMQTTJobData MQTTJobData
        {
            get
            {
                lock (m_LockMQTTData)
                {
                    return m_sMQTTJobData;
                }
            }
            set
            {
                lock (m_LockMQTTData)
                {
                    m_sMQTTJobData = value;
                }
            }
        }

        //Set Job Running
        private void SetMQTTJobStatus(bool u_boActive, string u_strJobName)
        {
            // When a job starts, the name is set, the status becomes RUNNING and the previous
            // result and I40 data are cleared. When it stops, only the status returns to IDLE, so
            // the name and any result stay in place until SetMQTTJobResult overwrites them.
            lock (m_LockMQTTData)
            {
                if (u_boActive)
                {
                    m_sMQTTJobData.strJobName = u_strJobName;
                    m_sMQTTJobData.eJobStatus = EJobStatus.RUNNING;
                    m_sMQTTJobData.eJobTerminationResult = null;
                    m_sMQTTJobData.structI40Data = null;
                }
                else
                {
                    m_sMQTTJobData.eJobStatus = EJobStatus.IDLE;
                }
            }
        }

        //Set Job Done
        private void SetMQTTJobResult(_EJobTerminationResult u_eJobTerminationResult, string u_strJobName, _SimpleMQTT_I40_Data u_I40_Data)
        {
            // Records a finished job: the status goes back to IDLE and the name and termination
            // result are stored together under one lock, so the publisher reads them as a set.
            lock (m_LockMQTTData)
            {
                m_sMQTTJobData.eJobStatus = EJobStatus.IDLE;
                m_sMQTTJobData.strJobName = u_strJobName;
                m_sMQTTJobData.eJobTerminationResult = u_eJobTerminationResult;
                // I40 data is kept only when both the allowed flag and the info-service setting
                // are on. Otherwise it is set to null, which makes the publish loop send the "NOT
                // ALLOWED" set of cleared topics.
                if (m_DeviceSettingsVM.IsI40SupportAllowed && m_DeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support)
                {
                    m_sMQTTJobData.structI40Data = u_I40_Data;
                }
                else
                {
                    m_sMQTTJobData.structI40Data = null;
                }
                // This flag is set on every result, so exactly one I40 publish (data or cleared
                // topics) follows each finished job; the loop clears it again through
                // DeactivateMQTT_I40Update.
                m_sMQTTJobData.boI40Update = true;
            }
        }
        /// <summary>
        /// Stores the progress value used while RUNNING, and also after a job ends with a result
        /// other than OK.
        /// </summary>
        private void SetMQTTJobDonePercent(uint u_uiPercentDone)
        {
            lock (m_LockMQTTData)
            {
                m_sMQTTJobData.uiProgressPercent = u_uiPercentDone;
            }
        }

        /// <summary>
        /// Called by the publish loop once the I40 topics have been sent, so they are not
        /// republished each cycle until the next job result sets the flag again.
        /// </summary>
        private void DeactivateMQTT_I40Update()
        {
            lock (m_LockMQTTData)
            {
                m_sMQTTJobData.boI40Update = false;
            }
        }

        //******************
        //MQTT PUBLISH THREAD
        //******************
        private async Task MQTTHelperTask(CancellationToken u_CTS, bool u_boDemoMode, bool u_boJSON)
        {
            // Numbers and the timestamp are formatted and parsed with en-US, so decimal points and
            // digits don't depend on the machine's culture.
            CultureInfo CultureInfoUS = CultureInfo.CreateSpecificCulture("en-US");

            // With at most 1000 pending messages and drop-oldest, a long disconnect keeps only the
            // newest messages instead of growing the queue without bound.
            m_MQTTClient.MqttClient.Options.PendingMessagesOverflowStrategy = MQTTnet.Server.MqttPendingMessagesOverflowStrategy.DropOldestQueuedMessage;
            m_MQTTClient.MqttClient.Options.MaxPendingMessages = 1000; //Anzahl Message pro Publish-Cycle

            // Starts as true, so the first cycle that finds room in the queue publishes the ONLINE
            // message before anything else.
            bool boQueueWasHalfFullOrDisconnected = true;

            // WaitOne returns true once the token is cancelled, which ends the loop. Otherwise
            // each pass runs after PublishingCyleTimeSec seconds; a cycle time of 0 makes the wait
            // return at once.
            while (!u_CTS.WaitHandle.WaitOne(m_MQTTClient.PublishingCyleTimeSec * 1000))
            {
                // While disconnected nothing is published, and the flag makes the next connected
                // cycle resend ONLINE.
                if (!m_MQTTClient.MqttClient.IsConnected)
                {
                    //queue must be resetted
                    boQueueWasHalfFullOrDisconnected = true;
                }
                else
                {
                    // The job record is read once under the lock, so every topic in this cycle is
                    // built from the same values.
                    SMQTTJobData MyMQTTJobData = MQTTJobData;

                    // Publishing pauses while 500 or more messages are pending, half of the 1000
                    // limit set above, and the else branch arms the ONLINE message for when the
                    // queue drains.
                    if (m_MQTTClient.MqttClient.PendingApplicationMessagesCount < 500)
                    {
                        // ONLINE is sent once on each change from full or disconnected back to
                        // below half, not every cycle.
                        if (boQueueWasHalfFullOrDisconnected)
                        {
                            //Connect on first Half transition
                            await m_MQTTClient.PublishAsync("CONNECTION", "ONLINE", MqttQualityOfServiceLevel.AtLeastOnce, true);

                            boQueueWasHalfFullOrDisconnected = false;
                        }

                        JSONCurrentJob JSCurrentJob = new JSONCurrentJob();

                        // In demo mode no job data is exposed: the status is NO_LICENSE and the
                        // result is "?".
                        if (u_boDemoMode)
                        {
                            JSCurrentJob.JobName = null;
                            JSCurrentJob.Status = "NO_LICENSE";
                            JSCurrentJob.Result = "?";
                            JSCurrentJob.Progress_Percent = 0;
                            JSCurrentJob.structI40Data = null;
                        }
                        else
                        {
                            JSCurrentJob.Status = MyMQTTJobData.eJobStatus.ToString();
                            JSCurrentJob.JobName = MyMQTTJobData.strJobName;

                            // While running, the result is unknown, so "?" is sent with the live
                            // progress.
                            if (MyMQTTJobData.eJobStatus == EJobStatus.RUNNING)
                            {
                                JSCurrentJob.Result = "?";
                                JSCurrentJob.Progress_Percent = u_boDemoMode ? 0 : MyMQTTJobData.uiProgressPercent;
                            }
                            else
                            {
                                // An idle job with no recorded result (never finished, or reset by
                                // SetMQTTJobStatus) reports "?". Only a recorded result carries
                                // the I40 data into the output.
                                if (!MyMQTTJobData.eJobTerminationResult.HasValue)
                                {
                                    JSCurrentJob.Result = "?";
                                }
                                else
                                {
                                    JSCurrentJob.Result = MyMQTTJobData.eJobTerminationResult.ToString().ToUpper();
                                    JSCurrentJob.structI40Data = MyMQTTJobData.structI40Data;
                                }


                                // An OK result always shows 100 percent. Any other result keeps
                                // the last reported progress; for example, a job cancelled at 40
                                // reports 40.
                                if (MyMQTTJobData.eJobTerminationResult == _EJobTerminationResult.OK)
                                {
                                    JSCurrentJob.Progress_Percent = 100;
                                }
                                else
                                {
                                    JSCurrentJob.Progress_Percent = MyMQTTJobData.uiProgressPercent;
                                }
                            }
                        }

                        // JSON mode sends the whole job as one serialized object on "Current_Job".
                        // Otherwise each field goes to its own subtopic.
                        if (u_boJSON)
                        {
                            string strJSON = JsonConvert.SerializeObject(JSCurrentJob, Formatting.None);
                            await m_MQTTClient.PublishAsync("Current_Job", strJSON, MqttQualityOfServiceLevel.AtLeastOnce, true);
                        }
                        else
                        {
                            // A null or empty job name is sent as "" so the topic always carries a
                            // string.
                            await m_MQTTClient.PublishAsync("Current_Job/Job_Name", string.IsNullOrEmpty(JSCurrentJob.JobName) ? "" : JSCurrentJob.JobName, MqttQualityOfServiceLevel.AtLeastOnce, true);
                            await m_MQTTClient.PublishAsync("Current_Job/Status", JSCurrentJob.Status, MqttQualityOfServiceLevel.AtLeastOnce, true);
                            await m_MQTTClient.PublishAsync("Current_Job/Result", JSCurrentJob.Result, MqttQualityOfServiceLevel.AtLeastOnce, true);
                            await m_MQTTClient.PublishAsync("Current_Job/Progress_Percent", JSCurrentJob.Progress_Percent.ToString("", CultureInfoUS), MqttQualityOfServiceLevel.AtLeastOnce, true);

                            // Non-null I40 data reaches this branch only through a recorded
                            // result, and it is published once per result because of the
                            // boI40Update check below.
                            if (JSCurrentJob.structI40Data != null)
                            {
                                if (MyMQTTJobData.boI40Update)
                                {
                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/Support", "", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/OrderNumber", (!string.IsNullOrEmpty(JSCurrentJob.structI40Data.Value.bstrOrderNumber) ? JSCurrentJob.structI40Data.Value.bstrOrderNumber : "-----"), MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/ProductCode", (!string.IsNullOrEmpty(JSCurrentJob.structI40Data.Value.bstrProductCode) ? JSCurrentJob.structI40Data.Value.bstrProductCode : "-----"), MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    //I40 + JobName available
                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/JobName", (!string.IsNullOrEmpty(JSCurrentJob.structI40Data.Value.bstrJobName) ? JSCurrentJob.structI40Data.Value.bstrJobName : ""), MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    // File names arrive joined by '|'. Each one gets an indexed
                                    // topic, and indices left over from a longer earlier list are
                                    // blanked.
                                    if (JSCurrentJob.structI40Data.Value.bstrFileNames != null)
                                    {
                                        var astrFileNames = JSCurrentJob.structI40Data.Value.bstrFileNames.Split('|');

                                        if (astrFileNames.Length > 0)
                                        {
                                            //NrOfDisplayedFiles must be the same all the time, so the Grafana Query is always returning valid values. To reach this "empty" Fields added.
                                            string strFormat = "Current_Job/I40Data/FileName_{0}";
                                            int inNrOfDisplayedFiles = astrFileNames.Length;
                                            int i;

                                            for (i = 0; i < inNrOfDisplayedFiles; i++)
                                            {
                                                await m_MQTTClient.PublishAsync(string.Format(strFormat, i), astrFileNames[i], MqttQualityOfServiceLevel.AtLeastOnce, true);
                                            }
                                            // Example: if the previous job had 5 files and this
                                            // one has 3, FileName_0 to FileName_2 get names and
                                            // FileName_3 and FileName_4 are set to "", so stale
                                            // names don't stay on the retained topics.
                                            for (i = inNrOfDisplayedFiles; i < m_inMaxNrOfDisplayedFiles; i++)
                                            {
                                                await m_MQTTClient.PublishAsync(string.Format(strFormat, i), "", MqttQualityOfServiceLevel.AtLeastOnce, true);
                                            }

                                            // Remembers this count, so the next job blanks only up
                                            // to here.
                                            m_inMaxNrOfDisplayedFiles = inNrOfDisplayedFiles;
                                        }
                                    }

                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/Started", (!string.IsNullOrEmpty(JSCurrentJob.structI40Data.Value.bstrStartTime) ? JSCurrentJob.structI40Data.Value.bstrStartTime : "?"), MqttQualityOfServiceLevel.AtLeastOnce, true);
                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/Finished", (!string.IsNullOrEmpty(JSCurrentJob.structI40Data.Value.bstrFinishingTime) ? JSCurrentJob.structI40Data.Value.bstrFinishingTime : "?"), MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/Result", JSCurrentJob.structI40Data.Value.inResult.ToString("", CultureInfoUS), MqttQualityOfServiceLevel.AtLeastOnce, true);
                                    // inResult 0 maps to CANCELED, 1 to OK, 2 to ABORTED and any
                                    // other value to ERROR. The raw number is also published on
                                    // Result just above.
                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/Result_String", (JSCurrentJob.structI40Data.Value.inResult == 0 ? "CANCELED" : (JSCurrentJob.structI40Data.Value.inResult == 1 ? "OK" : (JSCurrentJob.structI40Data.Value.inResult == 2 ? "ABORTED" : "ERROR"))), MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    // An error number of 0 is published as an empty string, not
                                    // "0".
                                    await m_MQTTClient.PublishAsync("Current_Job/I40Data/ErrorNr", (JSCurrentJob.structI40Data.Value.inErrorNr != 0 ? JSCurrentJob.structI40Data.Value.inErrorNr.ToString("", CultureInfoUS) : ""), MqttQualityOfServiceLevel.AtLeastOnce, true);

                                    // The update flag is cleared only after every I40 topic has
                                    // been sent for this result.
                                    DeactivateMQTT_I40Update();
                                }
                            }
                            else if (MyMQTTJobData.boI40Update)
                            {
                                // On the first clearing pass the count is forced to 25, so that
                                // many FileName topics are blanked before any count from this
                                // session is known.
                                if (m_boFirstRun) m_inMaxNrOfDisplayedFiles = 25;
                                m_boFirstRun = false;

                                // Reached when a result was recorded without I40 data, such as
                                // when I40 support is off. Every I40 topic is overwritten with an
                                // empty value.
                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/Support", "NOT ALLOWED", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/Data_Valid", "", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/JobName", "", MqttQualityOfServiceLevel.AtLeastOnce, true);
                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/OrderNumber", "", MqttQualityOfServiceLevel.AtLeastOnce, true);
                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/ProductCode", "", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                //clear before set, because of max nr of files initialisation
                                if (m_inMaxNrOfDisplayedFiles > 0)
                                {
                                    // Blanks every FileName topic up to the remembered count and
                                    // then resets the count to 0, so the next job with files
                                    // blanks nothing beyond its own list.
                                    string strFormat = "Current_Job/I40Data/FileName_{0}";
                                    for (int i = 0; i < m_inMaxNrOfDisplayedFiles; i++)
                                    {
                                        await m_MQTTClient.PublishAsync(string.Format(strFormat, i), "", MqttQualityOfServiceLevel.AtLeastOnce, true);
                                    }

                                    m_inMaxNrOfDisplayedFiles = 0;
                                }

                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/Started", "", MqttQualityOfServiceLevel.AtLeastOnce, true);
                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/Finished", "", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/Result", "", MqttQualityOfServiceLevel.AtLeastOnce, true);
                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/Result_String", "", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                await m_MQTTClient.PublishAsync("Current_Job/I40Data/ErrorNr", "", MqttQualityOfServiceLevel.AtLeastOnce, true);

                                DeactivateMQTT_I40Update();
                            }
                        }


                        //Get all registered register parameters from the CAM-Projects
                        if (m_pOutputModule != null)
                        {
                            // Device values are read only when an output module has been set and
                            // the CAM device is an ICAMOutputDevice. The demo flag is passed to
                            // the device, which fills parallel arrays of names and value texts.
                            ICAMOutputDevice pCAMOutputDevice = m_pCAMDevice as ICAMOutputDevice;
                            if (pCAMOutputDevice != null)
                            {
                                string[] astrCompleteRegistrationNameArray;
                                string[] astrDoubleValueTextArray;

                                pCAMOutputDevice.GetMQTTDeviceData(Convert.ToSByte(u_boDemoMode), out astrCompleteRegistrationNameArray, out astrDoubleValueTextArray);

                                if (u_boJSON)
                                {
                                    // Slash-separated names become nested JSON objects. Example:
                                    // names "A/B/x", "A/B/y", "C/z", "w" give
                                    // {"A":{"B":{"x":..,"y":..}},"C":{"z":..},"w":..}. Objects
                                    // stay open only while the next name has exactly the same
                                    // prefix, so names must be grouped by full prefix to nest
                                    // together.
                                    StringBuilder JSONStringBuilder = new StringBuilder();
                                    using (JsonWriter writer = new JsonTextWriter(new StringWriter(JSONStringBuilder)))
                                    {
                                        writer.Formatting = Formatting.None;
                                        writer.WriteStartObject();

                                        // Index into the value array, advanced for every name
                                        // including skipped ones.
                                        int inValueIdx = 0;
                                        // Counts the JSON objects currently open for the previous path
                                        // prefix, so they can be closed when the prefix changes.
                                        int inNrOfOpenObjects = 0;

                                        string strFormat = string.Empty;

                                        foreach (string strElement in astrCompleteRegistrationNameArray)
                                        {
                                            // A null value text skips the name entirely, with no
                                            // key written.
                                            string strValue = astrDoubleValueTextArray[inValueIdx];
                                            if (astrDoubleValueTextArray[inValueIdx] != null)
                                            {
                                                // The text must parse as an en-US number. If it
                                                // doesn't, double.Parse throws and the exception
                                                // leaves this method, which ends the publish loop.
                                                double dbValue = double.Parse(strValue, CultureInfoUS);
                                                // A name with slashes is split into its path.
                                                // Everything before the last segment is the prefix
                                                // that decides whether open objects can be reused.
                                                if (strElement.Contains('/'))
                                                {
                                                    string[] astrSubPathArray = strElement.Split('/');
                                                    // For "Scaling/Sub/1_magnitude", strNewFormat is
                                                    // "Scaling/Sub" and the leaf key is "1_magnitude".
                                                    string strNewFormat = string.Join("/", astrSubPathArray.Take(astrSubPathArray.Length - 1));

                                                    //if deletion==true write object (Scaling, AnalogModulation, ...)
                                                    if (strFormat != strNewFormat && inNrOfOpenObjects > 0)
                                                    {
                                                        // A different prefix closes every open object first,
                                                        // so the new path starts again from the root object.
                                                        for (int inEndObject = 0; inEndObject < inNrOfOpenObjects; inEndObject++)
                                                            writer.WriteEndObject();

                                                        strFormat = string.Empty;
                                                        inNrOfOpenObjects = 0;
                                                    }

                                                    // When the prefix is unchanged, j starts at
                                                    // inNrOfOpenObjects so already-open objects are reused
                                                    // and only the leaf value is added.
                                                    for (int j = inNrOfOpenObjects; j < astrSubPathArray.Length; j++)
                                                    {
                                                        // Write the name of the key (1_magnitude) and start value (start object)
                                                        if (j == (astrSubPathArray.Length - 1))
                                                        {
                                                            // The last segment is written as a numeric property
                                                            // inside the innermost open object.
                                                            writer.WritePropertyName(astrSubPathArray[j]);
                                                            writer.WriteValue(dbValue);
                                                            continue;
                                                        }

                                                        // Every earlier segment opens a nested object and is
                                                        // counted, so it can be closed later.
                                                        writer.WritePropertyName(astrSubPathArray[j]);
                                                        writer.WriteStartObject();
                                                        inNrOfOpenObjects ++;
                                                    }

                                                    //save strFormat for next deletionCheck
                                                    strFormat = strNewFormat;
                                                }
                                                else
                                                {
                                                    //if deletion==true write object (confArray)
                                                    if (inNrOfOpenObjects > 0)
                                                    {
                                                        // A plain name belongs at the root, so any open
                                                        // nested objects are closed before it is written.
                                                        for (int inEndObject = 0; inEndObject < inNrOfOpenObjects; inEndObject++)
                                                            writer.WriteEndObject();

                                                        strFormat = string.Empty;
                                                        inNrOfOpenObjects = 0;
                                                    }

                                                    writer.WritePropertyName(strElement);
                                                    writer.WriteValue(dbValue);
                                                }
                                            }

                                            inValueIdx ++;
                                        }

                                        //workaround to close last written objects
                                        if (inNrOfOpenObjects > 0)
                                        {
                                            // Closes the objects left open by the last slashed
                                            // name, so the root object below is closed at the
                                            // correct depth.
                                            for (int inEndObject = 0; inEndObject < inNrOfOpenObjects; inEndObject++)
                                                writer.WriteEndObject();

                                            strFormat = string.Empty;
                                            inNrOfOpenObjects = 0;
                                        }

                                        // Closes the root object opened before the loop, which
                                        // completes the JSON text.
                                        writer.WriteEndObject();

                                        // The whole device state goes out as a single message on
                                        // "Device_Status".
                                        await m_MQTTClient.PublishAsync("Device_Status", JSONStringBuilder.ToString(), MqttQualityOfServiceLevel.AtLeastOnce, true);
                                    }
                                }
                                else
                                {
                                    // Without JSON, each value is sent on "Device_Status/" plus
                                    // its name. Null values are skipped, but the index still
                                    // advances so names and values stay aligned.
                                    int inValueIdx = 0;
                                    foreach (var strElement in astrCompleteRegistrationNameArray)
                                    {
                                        // These device messages pass false as the last argument,
                                        // where every other publish in this loop passes true.
                                        if (astrDoubleValueTextArray[inValueIdx] != null)
                                            await m_MQTTClient.PublishAsync("Device_Status/" + strElement, astrDoubleValueTextArray[inValueIdx], MqttQualityOfServiceLevel.AtLeastOnce, false);

                                        inValueIdx ++;
                                    }
                                }
                            }
                        }

                        // Sent every cycle that had queue room: the UTC time in the "u" pattern,
                        // with its space replaced by 'T'.
                        await m_MQTTClient.PublishAsync("LAST_UPDATE", System.DateTime.UtcNow.ToString("u", CultureInfoUS).Replace(' ', 'T'), MqttQualityOfServiceLevel.AtLeastOnce, true);
                    }
                    else
                    {
                        // Queue at or above half: nothing is sent, and ONLINE is resent once the
                        // queue drains.
                        boQueueWasHalfFullOrDisconnected = true;
                    }
                }
            }
        }
        #endregion
        //*******************
        //* FUNCTIONS       *
        //*******************
        //Outputmodule Functions
        #region COMFunction

        //Set CLR Section not before Initialize()
        public void SetCAMOutputModule(ICAMOutputModule u_pOutputModule)
        {
            // The field is assigned before the null check, so a null argument leaves
            // m_pOutputModule null when the exception is thrown.
            m_pOutputModule = u_pOutputModule;
            if (m_pOutputModule == null)
            {
                // The exception carries a pointer-parameter error code.
                throw (ZaldavexExceptions.CreateException(HLORDERROR.E_POINTER, (int)ZaldavexExceptions.EArionMiscException.AMISCE_PARAMETERERROR, (int)ZaldavexExceptions.EParameterHResult.APARAME_POINTER));
            }

            // The unit mode decides which length-unit text is loaded below: mm for metric, inch
            // otherwise.
            ArionGlobals.DllGetUnitMgr(ref m_pUnitManager, false);

            m_pUnitManager.GetUnitMode(out m_eUnitMode);

            m_pUnitManager.GetLengthUnitText((m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric ? UnitMgrLib._ELengthUnit.LengthUnit_mm : UnitMgrLib._ELengthUnit.LengthUnit_inch), out m_strUnitExtTxt, 1);
            // Registers this view model as a unit sink; DisposeUnmanagedResources removes it
            // again.
            m_pUnitManager.AddUnitSinkObjToList(this);

            m_pOutputModule.GetMachineGUIMode(out m_eGUIMode);

            // Any previously held CAM device is released before the active one is fetched, so
            // repeated calls don't keep stale COM references.
            if (m_pCAMDevice != null)
            {
                Marshal.ReleaseComObject(m_pCAMDevice);
            }
            m_pCAMDevice = null;

            IModuleMgr_InterOp pModuleMgr = null;
            try
            {
                // The module manager is needed only to look up the active CAM device and is
                // released in finally, even if the lookup throws.
                ArionGlobals.DllGetModuleMgr_InterOp(ref pModuleMgr);

                object pVariant;
                pModuleMgr.GetActiveCAMDevice_InterOp(out pVariant);
                m_pCAMDevice = pVariant as ICAMDevice;
            }
            finally
            {
                Marshal.ReleaseComObject(pModuleMgr);
            }

            _SystemInfo sSysInfo = new _SystemInfo();
            m_pCAMDevice.GetSystemInfo(ref sSysInfo);

            // The output counts as both endless and finite only when the system info reports
            // TypeOfOutputDevice_Both.
            m_boIsEndlessAndFinite = (sSysInfo.eTypeOfOutput == _ETypeOfOutputDevice.TypeOfOutputDevice_Both);
            OnPropertyChanged("IsEndlessAndFinite");

            _ETypeOfOutputDevice eTypeOfOutputDevice = new _ETypeOfOutputDevice();
            m_pCAMDevice.GetTypeOfOutputDevice(out eTypeOfOutputDevice);

            // The interop enum value is cast to the view model's own enum type.
            m_eTypeOfOutputDevice = (ETypeOfOutputDevice)eTypeOfOutputDevice;

            _EPLCType eLookForPLCType = _EPLCType.ePLCType_Any;
            sbyte boIsSafetyPLCPresent = 0;
            // ePLCType_Any is passed so that any type of ET200 safety controller counts as
            // present.
            m_pCAMDevice.IsET200SafetyControllerPresent(out boIsSafetyPLCPresent, ref eLookForPLCType);

            IsSafetyPLCPresent = Convert.ToBoolean(boIsSafetyPLCPresent);

            // The spiral mode sets at most one of these two flags. A mode other than Block or
            // Interlaced leaves both false.
            IsSpiralBlockMode = sSysInfo.eSpiralMode == _ESpiralMode.SpiralMode_Block;
            IsSpiralInterlacedMode = sSysInfo.eSpiralMode == _ESpiralMode.SpiralMode_Interlaced;

            sbyte boIsInJobEditorMode;
            m_pCAMDevice.IsInJobEditorMode(out boIsInJobEditorMode);
            IsJobEditor = Convert.ToBoolean(boIsInJobEditorMode);

            // Runs after IsJobEditor is set.
            InitJobEditorDeviceTypes();

            uint inDeviceSupportedIndustrySectors = 0;
            uint inSerialNumber = 0;
            ICAMOutputDevice pOutputDevice = m_pCAMDevice as ICAMOutputDevice;
            if (pOutputDevice != null)
            {
                pOutputDevice.GetOutputTechnology(out m_eOutputTechnologyType);
                pOutputDevice.GetSuportedIndustrySectors(out inDeviceSupportedIndustrySectors);
                pOutputDevice.GetDeviceTypeID(out m_eDeviceTypeID);
                pOutputDevice.GetSerialNumber(out inSerialNumber);
            }

            // Bit 0 of the sector mask marks textile and bit 1 marks graphical. Example: a mask of
            // 3 sets both, and 2 sets only graphical. If the device isn't an ICAMOutputDevice, the
            // mask stays 0 and both are false.
            m_boIsTextileIndustry = (inDeviceSupportedIndustrySectors & 0x01) == 1;
            m_boIsGraphicalIndustry = (inDeviceSupportedIndustrySectors & 0x02) == 2;

            OnPropertyChanged("IsDLXTechnology");
            OnPropertyChanged("IsLEXTechnology");
            OnPropertyChanged("IsSmartLEX");
            OnPropertyChanged("IsKronos");
            OnPropertyChanged("IsLENTechnology");
            OnPropertyChanged("IsTextileIndustry");
            OnPropertyChanged("IsGraphicalIndustry");

            // The minimum Y resolution for test patterns is fixed at 0.1.
            m_dbTestPatternResYMin = 0.1;
            OnPropertyChanged("TestPatternResYMin");

            IOutputHead pOutputHead = m_pCAMDevice as IOutputHead;
            if (pOutputHead != null)
            {
                uint inNrOfChannels = 0;
                pOutputHead.GetNrOfChannels(out inNrOfChannels);
                if (inNrOfChannels > 0)
                {
                    _ChannelInfo sChannelInfo = new _ChannelInfo();
                    // The parallel flag is read from channel 0 only. If the device has no output
                    // head or no channels, m_boParallelOutput keeps its earlier value.
                    pOutputHead.GetInfo(0, ref sChannelInfo);

                    m_boParallelOutput = Convert.ToBoolean(sChannelInfo.boIsParallel);
                }
            }



            OnPropertyChanged("IsParallelOutput");

            // Circumference and screen-length limits and the screen offsets come from the module
            // in millimetres. They are stored before LoadCircumferences and LoadScreenLengths run
            // below.
            m_pOutputModule.GetDeviceProperties(out m_dbMinCircumferenceMM, out m_dbMaxCircumferenceMM,
                out m_dbMinScreenLengthMM, out m_dbMaxScreenLengthMM,
                out m_dbLeftScreenOffsetMM, out m_dbRightScreenOffsetMM);

            OnPropertyChanged("MinCircumferenceMM");
            OnPropertyChanged("MaxCircumferenceMM");
            OnPropertyChanged("MinScreenLengthMM");
            OnPropertyChanged("MaxScreenLengthMM");
            OnPropertyChanged("LeftScreenOffsetMM");
            OnPropertyChanged("RightScreenOffsetMM");


            LoadCircumferences();
            LoadScreenLengths();

            sbyte boIsAnalogSupported = 0;
            sbyte boIsDigitalSupported = 0;

            // The module reports sbyte flags, and they are turned into booleans: any nonzero value
            // is true.
            m_pOutputModule.GetAnalogDigitalSupports(out boIsAnalogSupported, out boIsDigitalSupported);

            m_boIsAnalogSupported = Convert.ToBoolean(boIsAnalogSupported);
            m_boIsDigitalSupported = Convert.ToBoolean(boIsDigitalSupported);

            OnPropertyChanged("IsAnalogSupported");
            OnPropertyChanged("IsDigitalSupported");

            // Focus-wizard properties are updated last, after the device type, technology and
            // access data above are in place. UpdateServiceAccess calls this too.
            UpdateFocusWizardProperties();
        }

        /// <summary>
        /// Returns the module stored by SetCAMOutputModule, or null before that call and after
        /// DisposeUnmanagedResources.
        /// </summary>
        public ICAMOutputModule GetCAMOutputModule()
        {
            return m_pOutputModule;
        }

        /// <summary>
        /// Raises CAMDlgTitle only when the text actually changes.
        /// </summary>
        public void SetDlgTitle(string u_strDlgTitle)
        {
            if (m_strDlgTitle != u_strDlgTitle)
            {
                m_strDlgTitle = u_strDlgTitle;
                OnPropertyChanged("CAMDlgTitle");
            }
        }

        /// <summary>
        /// Raises RevisionString only when the text actually changes.
        /// </summary>
        public void SetRevisionString(string u_strRevision)
        {
            if (m_strRevision != u_strRevision)
            {
                m_strRevision = u_strRevision;
                OnPropertyChanged("RevisionString");
            }
        }

        //CAMOutputDevice
        //Emergency Dialog
        public void ShowEmergencyStopDlg(out bool u_pboOk)
        {
            // The dialog blocks until closed. A null dialog result counts as false, so only an
            // explicit true reports OK.
            EmergencyStopDlg dlg = new EmergencyStopDlg();
            bool? boResult = dlg.ShowDialog();
            u_pboOk = (!boResult.HasValue) ? false : boResult.Value;
        }

        public void ShowServiceReminderDlg(long u_HWND, string u_strRemindText)
        {
            ServiceWarningDlgVM ServiceReminderView = new ServiceWarningDlgVM();

            ServiceWarningDlg dlg = new ServiceWarningDlg();
            // Setting the owner to the given native window handle keeps the reminder dialog modal
            // over, and in front of, that window.
            WindowInteropHelper wndIOPHelper = new WindowInteropHelper(dlg);
            wndIOPHelper.Owner = new IntPtr(u_HWND);
            dlg.DataContext = ServiceReminderView;
            ServiceReminderView.ReminderText = u_strRemindText;
            dlg.ShowDialog();
        }

        public void UpdateServiceAccess(bool u_boServiceAccess)
        {
            // Without a CAM device this stays 0, so a non-service user ends up at Standard access.
            sbyte boIsUserModeAllowed = 0;

            if (m_pCAMDevice != null)
            {
                //Service can always switch
                IhybridBase hyBase = (IhybridBase)m_pCAMDevice;
                hyBase.IsStandardAsPrivilegedUserAllowed(out boIsUserModeAllowed);
            }

            // Service access always wins. Otherwise Manufacturer is granted only when the device
            // allows a standard user to act as privileged, and Standard in every other case.
            AccessLevel = u_boServiceAccess ? _EAccessLevel.AccessLevel_Service : Convert.ToBoolean(boIsUserModeAllowed) ? _EAccessLevel.AccessLevel_Manufacturer : _EAccessLevel.AccessLevel_Standard;

            // The queue-buffer display follows IsServiceAccess, read after AccessLevel has been
            // set above.
            Visibility QueueBuffVis = IsServiceAccess ? Visibility.Visible : Visibility.Collapsed;

            if (m_QueueBufferVisible != QueueBuffVis)
            {
                m_QueueBufferVisible = QueueBuffVis;
                OnPropertyChanged("IsQueueBufferVisible");
            }

            UpdateFocusWizardProperties();
        }

        public void UpdateQueueBufferStatus(double u_dbSWQueueFillingPercent, double u_dbHWQueueFillingPercent)
        {
            // While the queue buffer is hidden, incoming values are ignored and not stored, so the
            // display shows them only from the next call after it becomes visible.
            if (m_QueueBufferVisible == Visibility.Visible)
            {
                // Each percentage is stored and announced only when it differs from the current
                // value, which avoids redundant binding updates.
                if (SWQueueFillingPercent != u_dbSWQueueFillingPercent)
                {
                    m_dbSWQueueFillingPercent = u_dbSWQueueFillingPercent;
                    OnPropertyChanged("SWQueueFillingPercent");
                }

                if (HWQueueFillingPercent != u_dbHWQueueFillingPercent)
                {
                    m_dbHWQueueFillingPercent = u_dbHWQueueFillingPercent;
                    OnPropertyChanged("HWQueueFillingPercent");
                }
            }
        }
        #endregion
    }
}
