using Evredex.Analytics;
using System.Collections.Generic;
using Log=Evredex.Log.LogClass;
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using Evredex.Analytics.Properties;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using Evredex.Currency;



namespace Evredex.Analytics.Outside.RTSkonkurs
{
    public partial class FormSelectDataForInternetLoad
    {

        public void SetValuesToYear(currentYear curYear)
        {
            if (curYear != currentYears)
            {
                currentYears = curYear;
                switch (curYear)
                {
                    case currentYear.Y2009: comboBoxListStocks.Text = NameStock2009;
                        comboBoxListStocks.Items.Clear();
                        comboBoxListStocks.Items.AddRange(new object[] {
            "", "", "trader001", "trader002", "", "", "trader003", "", "", "",
            "", "trader004", "trader005", "", "trader006", "trader007", "trader008", "", "", "trader009",
            "trader010", "", "trader011", "", "trader012", "", "", "trader013", "trader014", "trader015",
            "trader016", "", "trader017", "", "trader018", "", "trader019", "trader020", "", "trader021",
            "trader022", "trader023", "trader024", "trader025", "trader026", "", "trader027", "trader028", "trader029", "trader030",
            "", "", "trader031", "", "", "", "", "trader032", "", "trader033",
            "trader034", "trader035", "", "", "", "trader036", "trader037", "trader038", "", "trader039",
            "trader040", "", "", "", "", "trader041", "", "trader042", "trader043", "",
            "trader044", "", "trader045", "", "trader046", "", "trader047", "", "", "trader048",
            "trader049", "trader050", "", "trader051", "", "", "", "", "trader052", "trader053",
            "trader054", "", "trader055", "trader056", "trader057", "", "trader058", "trader059", "", "",
            "", "trader060", "trader061", "trader062", "trader063", "", "", "", "", "trader064",
            "trader065", "trader066", "", "trader067", "", "trader068", "", "trader069", "", "",
            "trader070", "trader071", "trader072", "", "trader073", "", "trader074", "", "trader075", "trader076",
            "trader077", "", "trader078", "", "", "trader079", "trader080", "trader081", "", "trader082",
            "trader083", "trader084", "trader085", "trader086", "trader087", "", "trader088", "trader089", "trader090", "trader091",
            "trader092", "", "trader093", "trader094", "", "", "", "trader095", "trader096", "trader097",
            "trader098", "", "", "", "", "", "", "", "trader099", "",
            "", "trader100", "", "", "", "trader101", "trader102", "", "", "trader103",
            "", "", "", "trader104", "", "trader105", "trader106", "trader107", "trader108", "trader109",
            "trader110", "", "", "", "", "trader111", "trader112", "trader113", "trader114", "",
            "trader115", "trader116", "", "trader117", "trader118", "", "trader119", "trader120", "", "trader121",
            "trader122", "trader123", "trader124", "trader125", "trader126", "trader127", "", "", "", "trader128",
            "", "trader129", "", "", "trader130", "trader131", "trader132", "trader133", "trader134", "trader135",
            "", "", "trader136", "", "", "trader137", "trader138", "trader139", "", "trader140",
            "trader141", "trader142", "trader143", "", "", "trader144", "trader145", "trader146", "trader147", "",
            "trader148", "", "", "trader149", "trader150", "", "trader151", "", "", "",
            "trader152", "trader153", "trader154", "", "", "", "trader155", "", "", "",
            "", "", "", "trader156", "", "trader157", "", "", "trader158", "",
            "trader159", "", "trader160", "", "", "trader161", "", "trader162", "trader163", "",
            "trader164", "trader165", "", "trader166", "trader167", "", "", "trader168", "trader169", "",
            "trader170", "", "trader171", "", "trader172", "", "", "", "", "",
            "trader173", "trader174", "trader175", "", "trader176", "trader177", "", "trader178", "trader179", "trader180",
            "trader181", "", "", "", "", "trader182", "trader183", "trader184", "trader185", "",
            "trader186", "trader187", "trader188", "", "", "", "trader189", "trader190", "trader191", "",
            "", "trader192", "", "trader193", "", "", "", "trader194", "trader195", "",
            "", "", "trader196", "trader197", "", "trader198", "trader199", "trader200", "", "",
            "trader201", "trader202", "trader203", "trader204", "trader205", "", "", "trader206", "", "trader207",
            "", "trader208", "", "trader209", "trader210", "trader211", "trader212", "trader213", "trader214", "trader215",
            "", "trader216", "", "trader217", "trader218", "trader219", "trader220", "", "trader221", "trader222",
            "trader223", "trader224", "", "trader225", "trader226", "", "", "trader227", "trader228", "trader229",
            "trader230", "", "", "trader231", "", "trader232", "trader233", "trader234", "trader235", "",
            "", "", "", "", "trader236", "", "", "", "", "trader237",
            "trader238", "trader239", "trader240", "trader241", "trader242", "trader243", "", "trader244", "trader245", "",
            "", "trader246", "trader247", "trader248", "trader249", "trader250", "trader251", "", "", "trader252",
            "trader253", "trader254", "", "", "", "trader255", "trader256", "", "", "",
            "trader257", "trader258", "trader259", "trader260", "", "", "", "trader261", "trader262", "trader263",
            "", "trader264", "trader265", "", "", "trader266", "", "trader267", "", "trader268",
            "", "trader269", "", "", "trader270", "trader271", "", "", "", "trader272",
            "trader273", "trader274", "trader275", "trader276", "", "", "trader277", "", "trader278", "trader279",
            "", "", "", "trader280", "trader281", "", "trader282", "trader283", "", "",
            "trader284", "trader285", "trader286", "trader287", "trader288", "", "", "trader289", "trader290", "trader291",
            "trader292", "trader293", "trader294", "", "", "", "", "trader295", "trader296", "trader297",
            "", "", "", "", "", "", "", "trader298", "trader299", "trader300",
            "trader301", "", "trader302", "", "", "", "trader303", "", "", "trader304",
            "trader305", "", "trader306", "trader307", "", "trader308", "", "trader309", "", "trader310",
            "", "trader311", "trader312", "", "trader313", "trader314", "trader315", "trader316", "", "",
            "trader317", "trader318", "trader319", "", "trader320", "", "trader321", "trader322", "", "trader323",
            "trader324", "trader325", "trader326", "", "trader327", "trader328", "trader329", "", "trader330", "",
            "trader331", "trader332", "", "", "trader333", "", "", "", "trader334", "",
            "trader335", "", "trader336", "trader337", "trader338", "trader339", "", "", "trader340", "",
            "", "", "", "trader341", "trader342", "trader343", "", "trader344", "", "trader345",
            "", "", "trader346", "trader347", "", "", "trader348", "", "", "trader349",
            "", "", "", "", "trader350", "trader351", "trader352", "", "", "",
            "", "", "", "", "trader353", "trader354", "trader355", "trader356", "", "",
            "trader357", "", "", "trader358", "trader359", "", "trader360", "", "", "",
            "", "trader361", "trader362", "trader363", "trader364", "", "trader365", "", "", "trader366",
            "", "trader367", "trader368", "", "trader369", "trader370", "trader371", "", "trader372", "trader373",
            "", "trader374", "", "trader375", "trader376", "trader377", "trader378", "trader379", "trader380", "trader381",
            "trader382", "", "trader383", "trader384", "", "trader385", "trader386", "trader387", "", "trader388",
            "trader389", "", "", "trader390", "", "", "", "", "trader391", "",
            "", "trader392", "trader393", "trader394", "trader395", "", "", "trader396", "", "",
            "trader397", "trader398", "", "trader399", "trader400", "", "", "trader401", "trader402", "trader403",
            "", "", "", "trader404", "trader405", "", "trader406", "trader407", "trader408", "",
            "", "", "trader409", "", "trader161", "trader410", "", "trader411", "", "trader412",
            "trader413", "trader414", "trader415", "", "trader416", "trader417", "", "", "trader418", "trader419",
            "trader420", "", "trader421", "trader422", "trader423", "trader424", "", "trader425", "", "trader426",
            "trader427", "", "trader428", "", "", "trader429", "", "trader430", "trader431", "",
            "", "trader432", "trader433", "trader434", "trader435", "trader436", "trader437", "trader438", "", "",
            "", "", "trader439", "trader440", "trader441", "", "", "", "", "",
            "", "trader442", "", "trader443", "", "trader444", "trader445", "trader446", "", "trader447",
            "", "", "trader448", "trader449", "", "trader450", "trader451", "", "", "",
            "trader452", "trader453", "", "", "", "trader454", "", "", "", "trader455",
            "", "trader456", "", "trader457", "trader458", "", "", "", "trader459", "",
            "", "", "trader460", "", "trader461", "", "", "trader462", "trader463", "trader464",
            "", "", "trader465", "trader466", "", "", "trader467", "", "trader468", "trader469",
            "trader470", "", "trader471", "", "trader472", "trader473", "", "trader474", "trader475", "trader476",
            "trader477", "", "", "", "trader478", "", "", "", "trader479", "",
            "trader480", "", "trader481", "", "trader482", "trader483", "", "", "", "",
            "trader484", "trader485", "", "trader486", "trader487", "", "", "trader488", "trader489", "",
            "trader490", "", "trader491", "trader492", "", "", "", "", "trader493", "",
            "", "trader494", "trader495", "trader496", "trader497", "trader498", "", "", "trader499", "trader500",
            "trader501", "trader502", "trader503", "trader504", "trader505", "trader506", "", "trader507", "trader508", "",
            "", "trader509", "", "", "", "", "", "trader510", "", "",
            "trader511", "trader512", "", "", "trader513", "trader514", "", "trader515", "", "",
            "trader516", "trader517", "", "", "", "", "trader518", "trader519", "", "",
            "", "trader520", "", "trader521", "", "trader522", "trader523", "", "", "",
            "trader524", "", "trader525", "", "", "", "trader526", "", "", "trader527",
            "", "trader528", "", "trader529", "trader530", "trader531", "trader532", "trader533", "trader534", "trader535",
            "", "trader536", "trader537", "", "", "trader538", "", "trader539", "", "trader540",
            "", "", "trader541", "", "", "trader542", "trader543", "trader544", "", "",
            "", "", "trader545", "trader546", "trader547", "trader548", "", "trader549", "", "",
            "trader550", "", "trader551", "", "trader552", "trader553", "trader554", "trader555", "trader556", "trader557",
            "trader558", "trader559", "trader560", "", "trader561", ""});
                        dateTimeBegin.Value = new DateTime(2009, 10, 15);
                        dateTimeEnds.Value = new DateTime(2009, 10, 15);
                        break;
                    case currentYear.Y2010: comboBoxListStocks.Text = NameStock2010;
                        comboBoxListStocks.Items.Clear();
                        comboBoxListStocks.Items.AddRange(new object[] {
            "trader562", "trader563", "", "trader564", "trader565", "", "", "", "", "",
            "", "", "trader566", "", "", "", "trader567", "trader568", "trader569", "",
            "", "trader570", "trader571", "", "", "trader572", "", "trader573", "", "trader574",
            "", "", "", "trader575", "", "", "", "", "trader576", "",
            "", "", "trader577", "trader309", "trader578", "trader579", "trader580", "trader581", "trader582", "trader583",
            "trader584", "trader585", "trader586", "trader414", "trader587", "trader588", "trader589", "trader465", "", "trader590",
            "", "trader411", "trader591", "trader592", "trader593", "trader594", "trader595", "", "trader596", "trader597",
            "", "trader598", "trader599", "trader600", "", "trader601", "trader602", "", "", "",
            "trader603", "trader604", "trader605", "trader606", "trader607", "trader608", "trader609", "trader093", "trader610", "trader611",
            "", "trader226", "trader612", "trader123", "", "trader613", "trader614", "trader615", "trader616", "trader617",
            "", "trader618", "trader619", "trader620", "trader621", "trader622", "", "trader623", "", "trader624",
            "", "trader304", "", "", "", "", "", "trader625", "trader626", "",
            "trader284", "trader310", "", "", "", "trader627", "trader628", "", "", "trader373",
            "", "trader629", "trader630", "", "trader631", "trader632", "trader633", "trader634", "", "",
            "trader173", "trader635", "", "trader636", "trader637", "trader638", "", "trader639", "trader640", "",
            "", "", "", "trader215", "", "trader641", "", "", "", "trader642",
            "", "trader643", "trader644", "", "trader645", "trader646", "", "", "", "trader647",
            "trader648", "", "trader649", "trader650", "trader651", "", "", "trader652", "", "trader653",
            "trader654", "trader655", "trader656", "trader657", "trader658", "trader659", "trader660", "", "", "trader661",
            "", "", "", "trader662", "trader663", "trader664", "", "", "trader665", "",
            "", "", "", "trader405", "", "trader666", "", "trader667", "trader668", "trader669",
            "trader670", "trader671", "", "", "", "", "trader672", "trader673", "trader674", "",
            "", "trader070", "", "trader675", "", "trader676", "trader677", "", "", "trader678",
            "trader679", "", "", "trader680", "trader050", "", "", "", "", "trader681",
            "", "", "trader682", "trader683", "trader684", "trader685", "trader686", "trader002", "", "trader257",
            "trader687", "", "trader688", "trader689", "trader690", "trader691", "", "trader692", "", "",
            "trader693", "trader063", "trader694", "trader695", "", "trader696", "trader697", "trader023", "trader698", "trader466",
            "trader699", "", "", "", "trader700", "trader701", "trader702", "trader703", "trader704", "",
            "trader705", "", "trader706", "trader707", "trader364", "trader708", "trader709", "", "", "trader710",
            "", "", "trader711", "trader712", "trader713", "trader714", "", "trader715", "trader716", "trader717",
            "trader718", "trader719", "", "trader720", "trader721", "", "trader722", "trader723", "trader724", "trader725",
            "trader726", "", "trader727", "trader728", "", "trader015", "", "trader729", "trader730", "",
            "", "", "trader731", "", "", "", "", "", "", "",
            "", "", "trader732", "", "trader733", "", "", "trader734", "", "trader735",
            "trader736", "trader737", "", "trader738", "", "", "trader739", "", "trader740", "trader157",
            "", "", "", "", "", "", "", "", "trader741", "trader742",
            "", "", "", "", "trader743", "", "trader744", "trader139", "", "trader745",
            "trader746", "", "trader747", "", "", "trader748", "", "", "trader749", "trader750",
            "trader751", "", "", "", "trader752", "", "trader753", "", "", "",
            "", "", "", "", "", "", "", "", "trader754", "",
            "trader755", "trader216", "trader756", "", "", "", "", "", "trader757", "trader758",
            "", "trader759", "trader172", "", "trader551", "", "", "", "trader760", "",
            "", "", "trader761", "trader762", "", "", "", "", "", "",
            "", "trader763", "trader764", "trader006", "", "trader765", "", "trader766", "trader767", "trader768",
            "trader769", "trader770", "", "", "", "trader771", "", "trader772", "", "",
            "", "", "", "", "", "", "", "", "trader773", "",
            "trader774", "", "", "trader775", "", "", "trader776", "", "", "",
            "", "trader104", "trader777", "", "trader778", "", "", "", "", "trader779",
            "trader780", "", "trader781", "", "", "", "trader782", "trader783", "", "",
            "trader784", "trader785", "trader786", "", "trader004", "trader017", "trader787", "trader788", "trader789", "",
            "trader790", "", "trader791", "trader792", "trader417", "trader793", "trader794", "", "", "",
            "trader795", "", "", "", "", "", "trader796", "", "", "",
            "trader797", "", "", "trader798", "trader799", "", "trader800", "trader801", "trader802", "",
            "", "trader803", "trader804", "", "trader805", "", "", "", "", "",
            "trader806", "trader807", "trader808", "", "", "trader809", "trader810", "", "", "",
            "trader030", "", "trader811", "trader812", "trader813", "trader814", "", "", "", "trader815",
            "trader816", "trader817", "trader818", "trader819", "", "trader820", "trader821", "trader822", "trader823", "trader824",
            "trader825", "trader826", "trader827", "", "", "trader828", "trader829", "", "trader830", "",
            "trader831", "trader832", "trader833", "trader082", "", "trader177", "", "trader834", "trader835", "trader144",
            "trader836", "trader837", "", "", "trader838", "", "trader839", "trader840", "trader841", "trader842",
            "trader843", "trader844", "trader845", "trader846", "trader847", "trader092", "trader848", "", "", "",
            "", "trader849", "", "", "", "", "", "", "", "",
            "trader850", "", "trader851", "", "trader852", "trader853", "", "", "trader854", "trader855",
            "trader856", "", "trader857", "", "trader858", "", "", "", "trader859", "trader860",
            "trader136", "", "trader861", "trader862", "", "", "", "", "trader863", "",
            "trader864", "trader865", "trader370", "", "trader866", "trader867", "", "trader868", "trader869", "trader870",
            "", "", "", "", "trader871"});
                        dateTimeBegin.Value = new DateTime(2010, 9, 16);
                        dateTimeEnds.Value = new DateTime(2010, 9, 16);
                        break;
                }
            }
        }
    }
}
