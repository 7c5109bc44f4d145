// The game's own namespaces that SelectLevelUIMono (Kit), SkillInfo (Database) and MonsterModel
// (CsvDataLib) import; nothing of them is called yet.
namespace Kit { }
namespace Database { }
namespace CsvDataLib { }
