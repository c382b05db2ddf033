using System;
using System.Collections.Generic;
using System.Drawing;

namespace JalvoRia.VBReport7
{
	//PDF417 (ISO/IEC 15438)
	internal partial class BarCodeCore
	{
		#region PDF417
		//テキスト圧縮のミックス・句読点サブモードの文字 (位置 = 値)
		private const string m_strPDFMixed = "0123456789&\r\t,:#-.$/+%*=^";
		private const string m_strPDFPunct = ";<>@[\\]_`~!\r\t,:\n-.$/\"|*()?{}'";
		//シンボルキャラクタ表: クラスタ 0, 3, 6 の順に値 0-928、1個を32進数3桁で
		//(17モジュールの両端 (先頭バー・末尾スペース) を除いた15ビット)
		private const string m_strPDFSymbols =
			"QN0TBOULUQJGT9SUKVL30QHOL1GA10L0OA0GLN0QROTDULJGQPSTCVB30LHOB1GBN0LROQTUBJGLPSQSVBHOLOUBROLTUBPS" +
			"LSVBTUUNTQBGT5SUIVKJ0Q9OT4UKHGQ8S910KGOQ8E90GKGC908KRGQDST6V9J0KPOQCU9HGKOSQCF9GOKOE9RGKTSQEV9PO" +
			"KSU9OSKSF9TSKUV9SU9SFKB0Q5OT2UK9GQ4ST2F8H0K8OQ4E8GGK8C8G88G48R0KDOQ6U8PGKCSQ6F8OOKCE8OC8O68TOKEU" +
			"8SSKEF8SE8UUK5GQ2ST1F890K4OQ2E88GK4CQ27888K46884K438DGK6SQ3F8COK6E8CCK678C68C3K7F8E7850K2OQ1E84G" +
			"K2CQ17848K26844K2384286O86C86682GQ0NK16K13821PBGSLSUAVIJ0P9OSKUIHGP8SSKF510IGO50GIRGPDSSMV5J0IPO" +
			"PCU5HGIOS5GO5GC5RGITSPEV5POISU5OS5OE5TSIUV5SU5UVRB0TLOUQUR9GTKSUQFMH0R8OTKEMGGR8CTK7MG8R86IB0P5O" +
			"SIUMR0I9GP4SSIFMPGRCSTMFDH04GGI8CP47DGGMOCDG84R0IDOP6UDR04PGICSP6FDPGMSSREFDOO4OCDOC4TOIEUDTO4SS" +
			"IEFDSSMUFDSE4UUDUU4UFDUFR5GTISUPFM90R4OTIEM8GR4CTI7M88R46M84M82I5GP2SSHFMDGI4OP2ECP048GR6EP27COG" +
			"488I46CO8MC6I434824DGI6SP3FCTG4COI6ECSOMEEI67CSC4C64C34ESI7FCUS4EECUE4E7CU7CVFM50R2OTHEM4GR2CTH7" +
			"M48R26M44R23M42M41450I2OP1ECD044GI2CP17CCGM6CR37CC8444I23CC4M63CC246OI3ECEO46CI37CECM77CE6463CE3" +
			"CFECF7M2GR1CTGNM28R16M24R13M22M2142GI1CP0NC6G428I16C68M36I13C64422C6242143CC7CC76C73R0MR0JM11I0M" +
			"414C34C32C31HB0OLOSAUH9GOKS2H0H8OOKE2GGH8C2G82G42R0HDOOMU2PGHCSOMF2OOHCE2OC2O62TOHEU2SSHEF2SE2UU" +
			"2UFPLGSQSUDFJ90PKOSQEJ8GPKCSQ7J88PK6J84PK3H5GOISS9FJDGH4OOIE6P028GPMEOI76OGJCCH466O82846O42DGH6S" +
			"OJF6TG2COPNF6SOJEEH676SC2C66S62ESH7F6US2EE6UE2E72FF6VFRL0TQOUTERKGTQCUT7RK8TQ6RK4TQ3RK2J50PIOSPE" +
			"ND0J4GTRESP7NCGRMCTR7NC8J44PI3NC4RM3J41250H2OOHE6D024GH2COH7ET06CGJ6CPJ7ESGNECRN7H23ES86C4J63ES4" +
			"24126OH3E6EO26CH37EUO6ECJ77EUCNF72636E327E6FE277EVE6F7RIGTPCUSNRI8TP6RI4TP3RI2RI1J2GPHCSONN6GJ28" +
			"TPNN68RJ6PH3N64J22N62J21N6122GH1COGN66G228H16EEG668J36H13EE8N76222EE466222166123CH1N67C236EFC676" +
			"233EF667323NEFNRH8TOMRH4TOJRH2RH1J18PGMN38J14PGJN34RHJN32J11N31218H0M638214H0JE78634J1JE74N3J211" +
			"E72631E7163ME7ME7JTOBRGHPGBJ0IJ0H20K61KE3K20H61HGLG190GKO18GGKCOA7188GK6184GK31DGGMSOBF1COGME1CC" +
			"GM71C61C31ESGNF1EE1E71FFHL0OQOSDEHKGOQCHK8OQ6HK4OQ3HK2150GIOO9E3D014GOREO973CGHMCOR73C8144GI33C4" +
			"HM314116OGJE3EO16CGJ73ECHN73E616317E3FE1773F7PQGSTCUENPQ8ST6PQ4ST3PQ2PQ1HIGOPCJMGHI8OP6JM8PR6OP3" +
			"JM4HI2JM2HI1JM112GGHC36G128OPN7EG368HJ6GH37E8JN61227E436212136113CGHN37C1367FC3761337F637313N37N" +
			"7FNTT8UUMTT4UUJTT2TT1PP8SSMRR8TTMSSJRR4TTJRR2PP1RR1HH8OOMJJ8HH4OOJNN8JJ4PPJNN4RRJHH1NN2JJ1NN1118" +
			"GGM338114GGJ778334HHJFF8774JJJ111FF4NNJ331FF211M33M11J77M33JFFM77JFFJTSKUUBTSITSHPOKSSBRPKTSRRPI" +
			"POHRPHHGKOOBJHKHGINJKJHIHGHNJIJHHNJH10KGGB31KHGR73K31I10HF7K73I31HF7I73HF7H31RF7RTS9ROQROPJGQNHQ" +
			"NHP30Q71QF3QF3P0L00KGGAC0K80K40K20MO0MC0M60M30NE0N7GQGGQ8OD6GQ4OD3GQ2GQ10IGG9C1MGGRCG961M8GR61M4" +
			"GR31M20I11M10JCG9N1NCGRN1N60J31N30JN1NNOT8OT4OT2OT1GP8HR8OTMOCJHR4OTJHR2GP1HR10H81J80H4G8J3N81J4" +
			"0H23N41J20H13N21J10HM1JM0HJ3NM1JJ3NJSUKSUISUHOSKPTKSURPTIOSHPTHGOKOCBHPKOSRJRKHPIGOHJRIHPHJRH0GK" +
			"G8B1HKGOR3JK1HI0GH7NK3JI1HH7NI3JH0GR1HR3JR7NRUVAUV9SUATUQSU9TUPOSAPSQOS9RTQPSPRTPGOAHOQGO9JPQHOP" +
			"NRQULGVAST90UKOVAET8GUKCVA7T88UK6T84UK3T82TDGUMSVBFQP0TCOUMEQOGTCCUM7QO8TC6QO4TC3QO2QTGTESUNFLP0" +
			"QSOTEELOGQSCTE7LO8QS6LO4QS3LO2LTGQUSTFFBP0LSOQUEBOGLSCQU7BO8LS6BO4LS3BTGLUSQVFBSOLUEBSCLU7BS6BUS" +
			"LVFBUEBU7T50UIOV9ET4GUICV97T48UI6T44UI3T42T41QD0T6OUJEQCGT6CUJ7QC8T66QC4T63QC2QC1KT0QEOT7EKSGQEC" +
			"T77KS8QE6KS4QE3KS2KS19T0KUOQFE9SGKUCQF79S8KU69S4KU39S29UOKVE9UCKV79U69U39VE9V7T2GUHCV8NT28UH6T24" +
			"UH3T22T21Q6GT3CUHNQ68T36Q64T33Q62Q61KEGQ7CT3NKE8Q76KE4Q73KE2KE18UGKFCQ7N8U8KF68U4KF38U28U18VCKFN" +
			"8V68V38VNT18UGMT14UGJT12T11Q38T1MQ34T1JQ32Q31K78Q3MK74Q3JK72K718F8K7M8F4K7J8F28F18FM8FJT0KUGBT0I" +
			"T0HQ1KT0RQ1IQ1HK3KQ1RK3IK3H87KK3R87I87HT0AT09Q0QQ0PK1QK1PSL0UAOV5ESKGUACV57SK8UA6SK4UA3SK2SK1PD0" +
			"SMOUBEPCGSMCUB7PC8SM6PC4SM3PC2PC1IT0PEOSNEISGPECSN7IS8PE6IS4PE3IS2IS15T0IUOPFE5SGIUCPF75S8IU65S4" +
			"IU35S25UOIVE5UCIV75U65U35VE5V7UQGVDCDFOUQ8VD6D7SUQ4VD3D3UUQ2UQ1SIGU9CV4NTMGSI8VDNTM8UR6U93TM4SI2" +
			"TM2SI1TM1P6GSJCU9NREGP68SJ6RE8TN6SJ3RE4P62RE2P61RE1IEGP7CSJNMUGIE8P76MU8RF6P73MU4IE2MU2IE1MU14UG" +
			"IFCP7NDUG4U8IF6DU8MV6IF3DU44U2DU24U14VCIFNDVC4V6DV64V3DV34VNUP8VCMCNSUP4VCJCJUUP2CHVUP1SH8U8MTJ8" +
			"SH4U8JTJ4UPJTJ2SH1TJ1P38SHMR78P34SHJR74TJJR72P31R71I78P3MMF8I74P3JMF4R7JMF2I71MF14F8I7MCV84F4I7J" +
			"CV4MFJCV24F1CV14FMCVM4FJCVJUOKVCBCBUUOIC9VUOHSGKU8BTHKUORTHISGHTHHP1KSGRR3KP1IR3IP1HR3HI3KP1RM7K" +
			"R3RM7II3HM7H47KI3RCFK47ICFI47HCFH47RCFRUOAC5VUO9SGATGQSG9TGPP0QR1QP0PR1PI1QM3QI1PM3P43QC7Q43PC7P" +
			"UO5SG5TGDP0DR0TI0TM1TSAGU5CV2NSA8U56SA4U53SA2SA1OMGSBCU5NOM8SB6OM4SB3OM2OM1HEGONCSBNHE8ON6HE4ON3" +
			"HE2HE12UGHFCONN2U8HF62U4HF32U22U12VCHFN2V62V32VNUD8V6M6NSUD4V6J6JUUD26HVUD1S98U4MSR8S94U4JSR4UDJ" +
			"SR2S91SR1OJ8S9MPN8OJ4S9JPN4SRJPN2OJ1PN1H78OJMJF8H74OJJJF4PNJJF2H71JF12F8H7M6V82F4H7J6V4JFJ6V22F1" +
			"6V12FM6VM2FJ6VJVEKENONBUVEIEJSN9VVEHEHUEGVUCKV6B6BUUTKVERERU69VUTIUCHEPVUTHS8KU4BSPKS8ITRKUTRS8H" +
			"TRISPHTRHOHKS8RPJKOHIRNKPJIOHHRNIPJHRNHH3KOHRJ7KH3INFKJ7IH3HNFIJ7HNFH27KH3R6FK27IEVK6FI27HEVI6FH" +
			"EVH27R6FRVEAEBSN5VVE9E9UE8VUCA65VUSQUC9EDVUSPS8ASOQS89TPQSOPTPPOGQPHQOGPRJQPHPRJPH1QJ3QH1PN7QJ3P" +
			"N7P23Q67Q23PEFQ67PEFPVE5E5UE4VUC5USDS85SODTOTOGDPGTRHTH0TJ1TN3T21T63TE7TE2VS58U2MS54U2JS52S51OB8" +
			"S5MOB4S5JOB2OB1GN8OBMGN4OBJGN2GN11F8GNM1F4GNJ1F21F11FM1FJU6KV3B3BUU6I39VU6HS4KU2BSDKS4ISDIS4HSDH" +
			"O9KS4RORKO9IORIO9HORHGJKO9RHNKGJIHNIGJHHNH17KGJR3FK17I3FI17H3FH17R3FRV7A7BSJLVV7979U78VU6A35VUEQ" +
			"U697DVUEPS4ASCQS49STQSCPSTPO8QOPQO8PPRQOPPPRPGHQHJQGHPJNQHJPJNP13Q37Q13P7FQ37P7FPFBONLUF9SNKVF8U" +
			"F8FV7575UVFDFDU74VFCVU65UEDUUTS45SCDSSTTTTO8DOOTPPTRRTGGTHHTJJTNNT11T33T77TF5SNIVF4UF4F72VF6VF2U" +
			"F2FF1FS2KS2IS2HO5KS2RO5IO5HGBKO5RGBIGBH0NKGBR0NI0NH0NRU3A1LVU39S2AS6QS29S6PO4QODQO4PODPG9QGRQG9P" +
			"GRP0JQ1NQ0JP1NPV3L3LU3KVU35U7DS25S6DSETO4DOCTOTTG8TGPTHRT0HT1JT3NT7LSJQV7KU7KF3IV7MVFLONQUFKSNQF" +
			"FKEFK77IUFMU7IFFMFFISNPFFIEFI77HFFJFFHEFH7FGNO2QO2PG5QG5P0BQ0BPS3DO2DO6TG4TGDT09T0RT1QV3QU3QF7QS" +
			"JTF7QE7Q73PF7RFFQONTEFQCNT7FQ6FQ37PEFRE7P7FR7FPCNSNFP6FP37ONFPNFOMFOJ1TF3TE3T77TCJUN7T67T33SN7TN" +
			"7SM7SJLFGQNSAF0L7OQJUA7GL3SQHVA3OL1UA1SVB8BFGLNSVB4B7OLJUVB2B3SLHVVB1B1UUN8VBMBNSUN4VBJBJUUN2BHV" +
			"UN1TF8UNMTF4UNJTF2TF1QV8TFMQV4TFJQV2QV1LV8QVMLV4QVJLV29F0KNOQBU97GKJSQ9V93OKHU91SKGV90UV9K9NOKRU" +
			"V9I9JSKPVV9H9HU9GVUJKV9R9RUUJI9PVUJHT7KUJRT7IT7HQFKT7RQFIQFHKVKQFRKVIKVH8NGKBSQ5V8JOK9U8HSK8V8GU" +
			"8GFV8Q8RSKDVV8P8PU8OVUHQ8TVUHPT3QT3PQ7QQ7PKFQKFP8BOK5U89SK4V88U88FV8D8DU8CVUGTT1TQ3T85SK2V84U84F" +
			"86V82U82F5F0INOPBU57GIJSP9V53OIHU51SIGV50UV5K5NOIRUV5I5JSIPVV5H5HU5GVUBKV5R5RUUBI5PVUBHSNKUBRSNI" +
			"SNHPFKSNRPFIPFHIVKPFRIVIIVHMNGRBSTLVD70MJOR9UD3GMHSR8VD1OMGUD0SMGFD0E4NGIBSP5VDNG4JOI9UDJOMPUI8V" +
			"DHS4GUDGU4GFDGFV4Q4RSIDVVDQV4PDRS4PUVDPDPU4OVDOVU9Q4TVURQU9PDTVURPSJQTNQSJPTNPP7QRFQP7PRFPIFQIFP" +
			"CN0MBOR5UCJGM9SR4VCHOM8UCGSM8FCGECG74BOI5UCRO49SI4VCPSMCVCOU48FCOFV4D4DUVCTCTU4CVCSVU8TUPTSHTTJT" +
			"P3TR7TI7TCBGM5SR2VC9OM4UC8SM4FC8EC8745SI2VCDS44UCCU44FCCF46VCEVC5OM2UC4SM2FC4EC4742UC6U42FC6FC2S" +
			"M1FC2EC2741FC3FC1EC172NGHBSOLV2JOH9U2HSH8V2GU2GFV2Q2RSHDVV2P2PU2OVU5Q2TVU5PSBQSBPONQONPHFQHFP6N0" +
			"JBOPLU6JGJ9SPKV6HOJ8U6GSJ8F6GE6G72BOH5U6RO29SH4V6PSJCV6OU28F6OFV2D2DUV6T6TU2CV6SVU4TUDTS9TSRTOJT" +
			"PNTH7TNBGRLSTQVEJ0N9ORKUEHGN8SRKFEGON8EEGCN87EG66BGJ5SPIVERG69OJ4UEPONCUJ4FEOS68EEOE687EO725SH2V" +
			"6DS24UETS6CU24FESU6CFESF26V6EVEUVEB0N5ORIUE9GN4SRIFE8ON4EE8CN47E86E8365OJ2UEDO64SJ2FECSN6FECE647" +
			"EC722U66U22FEEU66FEEFE5GN2SRHFE4ON2EE4CN27E46E4362SJ1FE6S62EE6E627E6721F63FE7FE2ON1EE2CN17E26E23" +
			"61EE3E617E37E1CN0NE16E1360NE1NE0ME0J1BOGLU19SGKV18U18F1DU1CVU2TS5TOBTGNT3BGHLSOQV39OHKU38SHKF38E" +
			"38715SGIV3DS14U3CU14F3CF16V3EV7B0JLOPQU79GJKSPQF78OJKE78CJK778678335OHIU7DO34SHIF7CS34E7CE3477C7" +
			"12U36U12F7EU36F7EFNLGRQSTTFF90NKORQEF8GNKCRQ7F88NK6F84NK3F8275GJISPPFFDG74OJIEFCONMEJI7FCC746FC6" +
			"743FC332SHHF76S32EFES76E327FEE767FE711F33F77FFFFF50NIORPEF4GNICRP7F48NI6F44NI3F42F4172OJHEF6O72C" +
			"JH7F6CNJ7F66723F6331E73E317F7E737F77F2GNHCRONF28NH6F24NH3F22F2171CJGNF3C716F36713F3330N71NF3NF18" +
			"NGMF14NGJF12F1170MF1M70JF1JF0KNGBF0IF0H70BF0R0LSGAV0KU0KF0MV1LOGQU1KSGQF1KE1K70IU1MU0IF1MF3LGHQS" +
			"OTF3KOHQE3KCHQ73K63K31ISGPF3MS1IE3ME1I73M70HF1JF3NF7L0JQOPTE7KGJQCPT77K8JQ67K4JQ37K27K13IOHPE7MO" +
			"3ICHP77MCJR77M63I37M31HE3JE1H77NE3J77N7NQGRTCTUNNQ8RT6NQ4RT3NQ2NQ17IGJPCPSNFMG7I8JP6FM8NR6JP3FM4" +
			"7I2FM27I1FM13HCHON7JC3H6FNC7J63H3FN67J3FN31GN3HN7JNFNNNP8RSMNP4RSJNP2NP17H8JOMFJ87H4JOJFJ4NPJFJ2" +
			"7H1FJ13GM7HM3GJFJM7HJFJJNOKRSBNOINOH7GKJOBFHK7GIFHI7GHFHH3GB7GRFHRNOANO97GAFGQ7G9FGP0AU0AF0QSGDF" +
			"0QE0Q709F0RF1QOGTE1QCGT71Q61Q30PE1RE0P71R73QGHTCOUN3Q8HT63Q4HT33Q23Q11PCGSN3RCHTN3R61P33R30ON1PN" +
			"3RNJT8PUMJT4PUJJT2JT13P8HSM7R8JTMHSJ7R43P27R23P17R11OM3PM1OJ7RM3PJ7RJRUKTVBRUIRUHJSKPUBNTKJSINTI" +
			"JSHNTH3OKHSB7PK3OIFRK7PI3OHFRI7PHFRH1OB3OR7PRFRRRUARU9JSANSQJS9NSP3OA7OQ3O9FPQ7OPFPPRU5JS5NSD3O5" +
			"7ODFOT0DE0D70TCGEN0T60T30CN0TN1T8GUM1T4GUJ1T21T10SM1TM0SJ1TJHUKOVBHUIHUH1SKGUB3TKHUR3TI1SH3TH0SB" +
			"1SR3TRPVAPV9HUAJUQHU9JUP1SA3SQ1S97TQ3SP7TPPV5HU5JUD1S53SD7ST0EM0EJ0UKGFB0UI0UH0EB0URGVAGV90UA1UQ" +
			"0U91UPOVL";
		private static readonly int[,] m_nPDFSymbols = DecodePDFSymbols();

		private void CreatePDF417()
		{
			byte[] bytesSource = GetSourceBytes();
			if (bytesSource.Length == 0)
			{
				SetError(BarCodeErrorNo.PDFSourceIsEmpty);
				return;
			}
			//シンボル長記述子 (後で設定)、リーダー初期化、データ
			List<int> listCodewords = new List<int>();
			listCodewords.Add(0);
			if (m_bPDFInitialSymbol)
				listCodewords.Add(921);
			PDFCompact(bytesSource, listCodewords);
			int nECCount = 2 << m_nPDFLevel;
			int nCount = listCodewords.Count + nECCount;
			if (nCount > 928)
			{
				SetError(BarCodeErrorNo.PDFSourceIsLarge);
				return;
			}
			int nColumn = m_nPDFColumn;
			int nRow = m_nPDFRow;
			if (nColumn == 0 && nRow == 0)
			{
				//列数は平方根から広げ、30列でも入らなければ狭める
				int nStart = Math.Max(1, (int)Math.Round(Math.Sqrt(nCount)));
				for (int i = 0; i < 30; i++)
				{
					nColumn = nStart + i <= 30 ? nStart + i : 30 - i;
					nRow = Math.Max(3, (nCount + nColumn - 1) / nColumn);
					if (nRow <= 90 && nRow * nColumn <= 928) break;
				}
			}
			else if (nRow == 0)
				nRow = Math.Max(3, (nCount + nColumn - 1) / nColumn);
			else if (nColumn == 0)
				nColumn = (nCount + nRow - 1) / nRow;
			if (nColumn > 30 || nRow > 90 || nColumn * nRow < nCount || nColumn * nRow > 928)
			{
				SetError(BarCodeErrorNo.PDFSymbolOver);
				return;
			}
			//パッド 900 で埋め、誤り訂正コード語を付ける
			int nDataCount = nColumn * nRow - nECCount;
			while (listCodewords.Count < nDataCount)
				listCodewords.Add(900);
			listCodewords[0] = nDataCount;
			listCodewords.AddRange(PDFErrorCorrection(listCodewords, nECCount));

			bool bTruncated = m_nPDFModel == 1;
			int nWidth = 17 * (nColumn + (bTruncated ? 2 : 4)) + 1;
			m_Pattern = new byte[nWidth * nRow];
			for (int r = 0; r < nRow; r++)
			{
				//行指示子: 左はクラスタ順に [0] [1] [2]、右は [2] [0] [1]
				int nCluster = r % 3;
				int nBase = 30 * (r / 3);
				int[] nIndicator = { nBase + (nRow - 1) / 3, nBase + 3 * m_nPDFLevel + (nRow - 1) % 3, nBase + nColumn - 1 };
				int nPos = PDFPutModules(r * nWidth, 0x1FEA8, 17);
				nPos = PDFPutModules(nPos, m_nPDFSymbols[nCluster, nIndicator[nCluster]], 17);
				for (int c = 0; c < nColumn; c++)
					nPos = PDFPutModules(nPos, m_nPDFSymbols[nCluster, listCodewords[r * nColumn + c]], 17);
				//トランケートは右の行指示子なし、ストップは1モジュールのバー
				if (bTruncated)
					PDFPutModules(nPos, 1, 1);
				else
					PDFPutModules(PDFPutModules(nPos, m_nPDFSymbols[nCluster, nIndicator[(nCluster + 2) % 3]], 17), 0x3FA29, 18);
			}
			m_PatternSize = new Size(nWidth, nRow);
			m_strNativeValue = GetSourceText();
		}
		//上位ビットから nLength モジュールを置く
		private int PDFPutModules(int nPos, int nModules, int nLength)
		{
			for (int i = nLength - 1; i >= 0; i--)
				m_Pattern[nPos++] = (byte)((nModules >> i) & 1);
			return nPos;
		}
		//データ圧縮: 数字13桁以上は数字、テキスト5文字以上 (または残り全部) はテキスト、他はバイト
		private static void PDFCompact(byte[] bytesSource, List<int> listCodewords)
		{
			int nMode = 900;
			int nSubMode = 0;
			int nPos = 0;
			while (nPos < bytesSource.Length)
			{
				int nDigits = PDFCountDigits(bytesSource, nPos);
				if (nDigits >= 13)
				{
					listCodewords.Add(902);
					nMode = 902;
					//先頭に1を付けた44桁ずつを900進数に
					for (int i = 0; i < nDigits; i += 44)
					{
						int[] nDecimal = new int[Math.Min(44, nDigits - i) + 1];
						nDecimal[0] = 1;
						for (int j = 1; j < nDecimal.Length; j++)
							nDecimal[j] = bytesSource[nPos + i + j - 1] - '0';
						PDFToBase900(nDecimal, 10, 0, listCodewords);
					}
					nPos += nDigits;
					continue;
				}
				if (PDFIsTextRun(bytesSource, nPos))
				{
					int nText = PDFCountText(bytesSource, nPos);
					if (nMode != 900)
					{
						listCodewords.Add(900);
						nMode = 900;
						nSubMode = 0;
					}
					nSubMode = PDFText(bytesSource, nPos, nText, nSubMode, listCodewords);
					nPos += nText;
					continue;
				}
				int nBytes = 1;
				while (nPos + nBytes < bytesSource.Length && PDFCountDigits(bytesSource, nPos + nBytes) < 13 && !PDFIsTextRun(bytesSource, nPos + nBytes))
					nBytes++;
				//テキスト中の1バイトはシフト 913
				if (nBytes == 1 && nMode == 900)
					listCodewords.Add(913);
				else
				{
					nMode = nBytes % 6 == 0 ? 924 : 901;
					listCodewords.Add(nMode);
				}
				//6バイトずつ900進数5桁に、残りは1バイト1コード語
				int k = 0;
				for (; k + 6 <= nBytes; k += 6)
				{
					int[] nGroup = new int[6];
					for (int j = 0; j < 6; j++)
						nGroup[j] = bytesSource[nPos + k + j];
					PDFToBase900(nGroup, 256, 5, listCodewords);
				}
				for (; k < nBytes; k++)
					listCodewords.Add(bytesSource[nPos + k]);
				nPos += nBytes;
			}
		}
		private static int PDFCountDigits(byte[] bytesSource, int nPos)
		{
			int i = nPos;
			while (i < bytesSource.Length && bytesSource[i] >= '0' && bytesSource[i] <= '9')
				i++;
			return i - nPos;
		}
		//テキスト圧縮できる文字数 (数字13桁以上の手前まで)
		private static int PDFCountText(byte[] bytesSource, int nPos)
		{
			int i = nPos;
			while (i < bytesSource.Length)
			{
				byte b = bytesSource[i];
				if ((b < 32 || b > 126) && b != 9 && b != 10 && b != 13) break;
				int nDigits = PDFCountDigits(bytesSource, i);
				if (nDigits >= 13) break;
				i += Math.Max(1, nDigits);
			}
			return i - nPos;
		}
		private static bool PDFIsTextRun(byte[] bytesSource, int nPos)
		{
			return PDFCountText(bytesSource, nPos) >= Math.Min(5, bytesSource.Length - nPos);
		}
		//nBase 進数の桁を900進数に (nCount 桁、0 は商が0になるまで)
		private static void PDFToBase900(int[] nValue, int nBase, int nCount, List<int> listCodewords)
		{
			int nAt = listCodewords.Count;
			bool bZero = false;
			for (int k = 0; nCount == 0 ? !bZero : k < nCount; k++)
			{
				int nRemainder = 0;
				bZero = true;
				for (int i = 0; i < nValue.Length; i++)
				{
					int n = nRemainder * nBase + nValue[i];
					nValue[i] = n / 900;
					nRemainder = n % 900;
					if (nValue[i] != 0) bZero = false;
				}
				listCodewords.Insert(nAt, nRemainder);
			}
		}
		//テキスト圧縮 (サブモード 0 大文字, 1 小文字, 2 ミックス, 3 句読点)、2文字で1コード語
		private static int PDFText(byte[] bytesSource, int nPos, int nLength, int nSubMode, List<int> listCodewords)
		{
			List<int> listValues = new List<int>();
			int i = 0;
			while (i < nLength)
			{
				char ch = (char)bytesSource[nPos + i];
				bool bUpper = ch == ' ' || (ch >= 'A' && ch <= 'Z');
				bool bLower = ch == ' ' || (ch >= 'a' && ch <= 'z');
				int nMixed = ch == ' ' ? 26 : m_strPDFMixed.IndexOf(ch);
				int nPunct = m_strPDFPunct.IndexOf(ch);
				switch (nSubMode)
				{
					case 0:
						if (bUpper)
						{
							listValues.Add(ch == ' ' ? 26 : ch - 'A');
							i++;
						}
						else if (bLower)
						{
							listValues.Add(27);
							nSubMode = 1;
						}
						else if (nMixed >= 0)
						{
							listValues.Add(28);
							nSubMode = 2;
						}
						else
						{
							listValues.Add(29);
							listValues.Add(nPunct);
							i++;
						}
						break;
					case 1:
						if (bLower)
						{
							listValues.Add(ch == ' ' ? 26 : ch - 'a');
							i++;
						}
						else if (bUpper)
						{
							//大文字シフト
							listValues.Add(27);
							listValues.Add(ch - 'A');
							i++;
						}
						else if (nMixed >= 0)
						{
							listValues.Add(28);
							nSubMode = 2;
						}
						else
						{
							listValues.Add(29);
							listValues.Add(nPunct);
							i++;
						}
						break;
					case 2:
						if (nMixed >= 0)
						{
							listValues.Add(nMixed);
							i++;
						}
						else if (bUpper)
						{
							listValues.Add(28);
							nSubMode = 0;
						}
						else if (bLower)
						{
							listValues.Add(27);
							nSubMode = 1;
						}
						else if (i + 1 < nLength && m_strPDFPunct.IndexOf((char)bytesSource[nPos + i + 1]) >= 0)
						{
							//句読点が続けばラッチ
							listValues.Add(25);
							nSubMode = 3;
						}
						else
						{
							listValues.Add(29);
							listValues.Add(nPunct);
							i++;
						}
						break;
					default:
						if (nPunct >= 0)
						{
							listValues.Add(nPunct);
							i++;
						}
						else
						{
							listValues.Add(29);
							nSubMode = 0;
						}
						break;
				}
			}
			//奇数個は 29 で埋める (句読点サブモードでは AL で大文字に戻る)
			if (listValues.Count % 2 != 0)
			{
				listValues.Add(29);
				if (nSubMode == 3)
					nSubMode = 0;
			}
			for (int j = 0; j < listValues.Count; j += 2)
				listCodewords.Add(30 * listValues[j] + listValues[j + 1]);
			return nSubMode;
		}
		//リードソロモン GF(929)、生成多項式の根 3^1 .. 3^nECCount
		private static int[] PDFErrorCorrection(List<int> listData, int nECCount)
		{
			//生成多項式の係数 (昇順)
			int[] nGenerator = new int[nECCount + 1];
			nGenerator[0] = 1;
			int nRoot = 1;
			for (int i = 1; i <= nECCount; i++)
			{
				nRoot = nRoot * 3 % 929;
				for (int j = i; j >= 0; j--)
					nGenerator[j] = ((j > 0 ? nGenerator[j - 1] : 0) + 929 - nRoot * nGenerator[j] % 929) % 929;
			}
			//剰余 (nEC[0] が最高次)
			int[] nEC = new int[nECCount];
			foreach (int nData in listData)
			{
				int t = (nData + nEC[0]) % 929;
				for (int j = 0; j < nECCount; j++)
					nEC[j] = ((j + 1 < nECCount ? nEC[j + 1] : 0) + 929 - t * nGenerator[nECCount - 1 - j] % 929) % 929;
			}
			for (int j = 0; j < nECCount; j++)
				nEC[j] = (929 - nEC[j]) % 929;
			return nEC;
		}
		private static int[,] DecodePDFSymbols()
		{
			int[,] nSymbols = new int[3, 929];
			for (int i = 0; i < 3 * 929; i++)
			{
				int nValue = 0;
				for (int j = 0; j < 3; j++)
				{
					char ch = m_strPDFSymbols[i * 3 + j];
					nValue = nValue * 32 + (ch <= '9' ? ch - '0' : ch - 'A' + 10);
				}
				nSymbols[i / 929, i % 929] = 0x10000 | nValue << 1;
			}
			return nSymbols;
		}
		#endregion
	}
}
