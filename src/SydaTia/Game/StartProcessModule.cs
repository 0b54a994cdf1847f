/*
 * Defines the startup sequence as execute nodes appended in order: environment setup, table
 * loading, module creation, then login. Each node signals completion through isFinish. The first
 * and third nodes finish inside OnBegin, LoadTableNode stays open while TableModule loads tables
 * asynchronously, and LoginNode finishes on its first OnExecute.
 */
using Ixberex;
namespace SydaTia.Game
{
    public class InitEnvironmentNode : ExecuteNode
    {
        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            TMonoSingleton<ResMgr>.S.InitResMgr();
            AppConfig.S.InitAppConfig();
            // Ticks is a 64-bit count; the int cast keeps its low 32 bits, which still differ
            // between launches.
            RandomHelper.seed = (int)System.DateTime.Now.Ticks;

            isFinish = true;
        }
    }

    public class InitModuleNode : ExecuteNode
    {
        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);

            TSingleton<AdsMgr>.S.InitAllAdData();

            GameMgr.S.AddCom<UIDataModule>();
            GameMgr.S.AddCom<InputModule>();
            GameMgr.S.AddCom<CommonResModule>();
            GameMgr.S.AddCom<GuideModule>();
            TSingleton<ColorModule>.S.Init();
            TSingleton<ActivityModuleMgr>.S.Init();

            TSingleton<SignSystem>.S.InitSignSystem();
            TSingleton<SecurityMgr>.S.DoSecurityChecker();
            isFinish = true;
        }
    }

    public class LoadTableNode : ExecuteNode
    {
        private TableModule m_TableModule;

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);

            // Keeps the module so that OnExecute can copy its load flag on each call until the
            // tables are read.
            m_TableModule = GameMgr.S.AddCom<TableModule>();
        }

        public override void OnExecute()
        {
            isFinish = m_TableModule.isTableLoadFinish;
        }
    }

    public class LoginNode : ExecuteNode
    {
        public override void OnExecute()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            isFinish = true;
        }
    }

    public class StartProcessModule : AbstractStartProcess
    {
        protected override void InitExechuteContainer()
        {
            Append(new InitEnvironmentNode());
            Append(new LoadTableNode());
            Append(new InitModuleNode());
            Append(new LoginNode());
        }
    }
}
