#pragma warning disable 1591

namespace BraneVia {
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.1.0.5")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f010000
			public const int Camera = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int Icon = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int Intervention = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int Loupe = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int RecordStart = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int RecordStop = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int Save = 2130771974;
			
			// aapt resource value: 0x7f010008
			public const int Picture = 2130771976;
			
			// aapt resource value: 0x7f010007
			public const int Signature = 2130771975;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f020008
			public const int btnSave = 2130837512;
			
			// aapt resource value: 0x7f020017
			public const int btnSaveSignature = 2130837527;
			
			// aapt resource value: 0x7f020000
			public const int buttonCamera = 2130837504;
			
			// aapt resource value: 0x7f020018
			public const int buttonFin = 2130837528;
			
			// aapt resource value: 0x7f020001
			public const int ButtonSave = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int buttonSignature = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int buttonSoundStart = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int buttonSoundStop = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int ClientButton = 2130837509;
			
			// aapt resource value: 0x7f020009
			public const int heureDebutIntervention = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int heureFinIntervention = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int imageItem = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int interventionIdText = 2130837516;
			
			// aapt resource value: 0x7f020019
			public const int labelInterventionId = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int labelLibelléSite = 2130837530;
			
			// aapt resource value: 0x7f02000d
			public const int linearText = 2130837517;
			
			// aapt resource value: 0x7f02001b
			public const int listViewImages = 2130837531;
			
			// aapt resource value: 0x7f020006
			public const int MyButton = 2130837510;
			
			// aapt resource value: 0x7f02000e
			public const int myScrollView = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int rootView = 2130837519;
			
			// aapt resource value: 0x7f02001c
			public const int scrollViewCritères = 2130837532;
			
			// aapt resource value: 0x7f020010
			public const int signatureView = 2130837520;
			
			// aapt resource value: 0x7f02001d
			public const int signaturePad = 2130837533;
			
			// aapt resource value: 0x7f020007
			public const int SimpleList1 = 2130837511;
			
			// aapt resource value: 0x7f020011
			public const int textBottom = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int textInterventionId = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int textLibelleSite = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int textObservationsAvant = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int textPrestation = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int textTop = 2130837526;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int Intervention = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int Signature = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int BraneVia = 2130903042;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f040000
			public const int ApplicationName = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int Hello = 2130968577;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
