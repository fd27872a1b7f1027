/*
 * Exposes AirPcap adapters to a MEF host as an ICaptureHandler: it lists the adapters with their
 * channels and MAC addresses, and records one adapter at a time to a pcap file. StartCapture opens
 * the adapter through the shared Capture object, tunes it, creates a CaptureFileWriter and starts
 * a background task. That task's CaptureFrames loop reads frames, writes them and counts them with
 * the injected LivePacketCounter. StopCapture cancels that task and waits for it before it closes
 * the adapter and the writer. The adapter listing and StartCapture lock on the same Capture
 * instance, and during a capture the listing returns its cached list, because listing reopens
 * adapters on the handle the capture is reading from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.Airpcap
{
    /// <summary>
    /// Importers must ask for this exact contract name together with ICaptureHandler.
    /// </summary>
    [Export("AirpcapCaptureHandler", typeof(CaptureModule.Interfaces.ICaptureHandler))]
    public class AirpcapCaptureHandler : CaptureModule.Interfaces.ICaptureHandler
    {
        /// <summary>
        /// The escapes yield the Windows device path form with two leading backslashes, a dot and a
        /// backslash.
        /// </summary>
        private const string AnyAdapterName = "\\\\.\\airpcap_any";
        /// <summary>
        /// Injected by MEF; it is reset at each start and counted once per frame written.
        /// </summary>
        private readonly CaptureModule.Services.LivePacketCounter packetCounter;
        /// <summary>
        /// Rebuilt by each listing done outside a capture; a device's position in this list becomes
        /// its ItsDeviceIndex.
        /// </summary>
        private List<CaptureModule.CaptureDevice> adapters;
        /// <summary>
        /// Index of the device passed to the last successful StartCapture.
        /// </summary>
        private int adapterIndex;
        private bool stopRequested;
        /// <summary>
        /// Readonly, so it can be set only during construction.
        /// </summary>
        private readonly bool isInitialized;
        /// <summary>
        /// A new one is created by each StartCapture, and StopCapture disposes it once the task has
        /// ended.
        /// </summary>
        private CancellationTokenSource captureCancellation;
        /// <summary>
        /// Gains one file name per successful start; the names are only ever added.
        /// </summary>
        private List<string> captureFileNames;
        /// <summary>
        /// A RalnoVan\Captures folder under the user's temp path, handed to every
        /// CaptureFileWriter.
        /// </summary>
        private string captureDirectory;
        private bool hasAdapters;

        /// <summary>
        /// The adapters as the library lists them now; while a capture runs, the last list.
        /// </summary>
        public List<CaptureModule.CaptureDevice> ItsAdapterList
        {
            get
            {
                // Locks on the Capture object that StartCapture also locks on, so a listing cannot
                // open adapters while a capture is being started.
                lock (capture)
                {
                    // Listing opens and closes adapters on the static handle the capture reads
                    // from, so during a capture the last list is returned unchanged.
                    if (ItsCaptureActiveFlag)
                    {
                        return adapters;
                    }
                    adapters = new List<CaptureModule.CaptureDevice>();
                    try
                    {
                        foreach (var device in Capture.GetDevices())
                        {
                            // The any-adapter entry is left out, and so is any adapter that fails
                            // to open.
                            if (device.Key == AnyAdapterName || !capture.Open(device.Key))
                            {
                                continue;
                            }
                            var channels = capture.GetSupportedChannels();
                            WiFi.PHYInfoTypes.ChannelBondValuesEnum bonding;
                            // ItsDeviceIndex is the list count before the add, so the third
                            // adapter kept gets 2 whatever its place in the library's list; any
                            // channel above 14 marks 5 GHz support, since 2.4 GHz channels run
                            // from 1 to 14.
                            adapters.Add(new CaptureModule.CaptureDevice
                            {
                                ItsDeviceIndex = adapters.Count,
                                ItsName = device.Key,
                                ItsDescription = device.Value,
                                ItsMacAddress = capture.GetMacAddress(),
                                ItsSupportedChannels = channels,
                                ItsSupportFiveGHzFlag = channels.Exists(channel => channel > 14),
                                ItsConfiguredChannel = capture.GetChannel(out bonding),
                                ItsConfiguredBonding = bonding
                            });
                            // Closed again so that the next adapter, or a later StartCapture, can
                            // open the shared handle.
                            capture.Close();
                        }
                    }
                    catch (DllNotFoundException)
                    {
                        // No AirPcap library: no AirPcap adapters.
                    }
                    hasAdapters = adapters.Count > 0;
                    return adapters;
            
                }
            }
        }

        public int ItsBondingValue { get; set; }
        public bool ItsBondingSupportedFlag { get; }
        public bool ItsAutoChannelWidthFlag { get; }
        public int ItsPriority { get; }
        public bool ItsSupportsMultipleCaptureStreamsFlag { get; }
        public string ItsCaptureFileName { get; private set; }
        /// <summary>
        /// Private setter, so only this handler can change the running state or the capture file
        /// name.
        /// </summary>
        public bool ItsCaptureActiveFlag { get; private set; }
        public bool ItsTrimmingSupportedFlag { get; }
        public bool ItsTrimDataPacketsFlag { get; set; }

        private const uint PcapLinkTypeRadiotap = 127;
        /// <summary>
        /// One Capture per handler, also used as the lock object; its handle and buffers are
        /// static, so they are shared with every other Capture.
        /// </summary>
        private readonly Capture capture = new Capture();
        private Task captureTask;
        private CaptureModule.Services.CaptureFileWriter captureWriter;

        [ImportingConstructor]
        public AirpcapCaptureHandler(CaptureModule.Services.LivePacketCounter packetCounter)
        {
            this.packetCounter = packetCounter;
            captureFileNames = new List<string>();
            captureDirectory = Path.Combine(Path.GetTempPath(), "RalnoVan", "Captures");
            ItsBondingSupportedFlag = true;
            ItsTrimmingSupportedFlag = true;
            adapters = new List<CaptureModule.CaptureDevice>();
            isInitialized = true;
        }

        /// <summary>
        /// Opens the device on its configured channel and bonding and writes its frames to a new
        /// pcap file (radiotap link type) in the capture directory until StopCapture.
        /// </summary>
        public bool StartCapture(CaptureModule.CaptureDevice device)
        {
            lock (capture)
            {
                try
                {
                    // A running capture refuses a second start, and a missing AirPcap library
                    // makes the start return false instead of throwing.
                    if (ItsCaptureActiveFlag || !capture.Open(device.ItsName))
                    {
                        return false;
                    }
                }
                catch (DllNotFoundException)
                {
                    return false;
                }
                // If tuning fails, or setting the radiotap link type and the FCS mode fails, the
                // adapter opened above is closed before returning false.
                if (!capture.SetChannel(device.ItsConfiguredChannel, device.ItsConfiguredBonding) || !capture.StartReading())
                {
                    capture.Close();
                    return false;
                }
                adapterIndex = device.ItsDeviceIndex;
                // Each start creates a new writer with its own file, and the writer's file name
                // becomes ItsCaptureFileName.
                captureWriter = new CaptureModule.Services.CaptureFileWriter(captureDirectory, PcapLinkTypeRadiotap);
                ItsCaptureFileName = captureWriter.ItsFileName;
                captureFileNames.Add(ItsCaptureFileName);

                // Reset before the task starts, so the count covers only this capture.
                packetCounter.Reset();
                stopRequested = false;
                captureCancellation = new CancellationTokenSource();
                var token = captureCancellation.Token;
                // The token is copied into a local, so the task keeps its own token even after a
                // later start replaces captureCancellation.
                captureTask = Task.Run(() => CaptureFrames(token), token);
                // Set last, once everything the task uses exists.
                ItsCaptureActiveFlag = true;
                return true;
        
            }
        }

        /// <summary>
        /// Takes no lock and does nothing unless ItsCaptureActiveFlag is set, which only a
        /// successful StartCapture does.
        /// </summary>
        public void StopCapture()
        {
            if (!ItsCaptureActiveFlag)
            {
                return;
            }
            stopRequested = true;
            captureCancellation.Cancel();
            try
            {
                // Waiting lets the loop finish its current read and write before the adapter
                // buffer and the writer are released below.
                captureTask.Wait();
            }
            catch (AggregateException)
            {
                // The task ends by cancellation.
            }
            captureCancellation.Dispose();
            capture.Close();
            captureWriter.Dispose();
            ItsCaptureActiveFlag = false;
        }

        /// <summary>
        /// Runs on the thread pool until cancelled; when no frame is ready it sleeps 10 ms instead
        /// of spinning.
        /// </summary>
        private void CaptureFrames(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                long timestamp;
                uint originalLength;
                if (!capture.Read(out timestamp, out originalLength))
                {
                    Thread.Sleep(10);
                    continue;
                }
                // ItsCurrentPacketData holds the frame from the Read just above; the trim flag is
                // read for each frame, so a change during a capture applies to the frames that
                // follow.
                captureWriter.Write(timestamp, Capture.ItsCurrentPacketData, originalLength, ItsTrimDataPacketsFlag);
                packetCounter.Count();
            }
        }
    }
}
