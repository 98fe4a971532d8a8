// Stand-in for the App42 game, storage and timer services: scoreboards, JSON document storage and the server time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class GameService : App42Service { }

    public class Game : App42Response
    {
        private readonly IList<Score> scoreList;

        internal Game(IList<Score> scoreList)
        {
            this.scoreList = scoreList;
        }

        public IList<Score> GetScoreList() { return scoreList; }

        public class Score
        {
            public string userName;
            public double value;
            public DateTime createdOn;

            public string GetUserName() { return userName; }
        }
    }

    public class ScoreBoardService : App42Service
    {
        public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
        {
            App42Store.Call(callBack, () =>
            {
                Game.Score score = new Game.Score { userName = userName, value = gameScore, createdOn = DateTime.UtcNow };
                if (!App42Store.Data.scores.TryGetValue(gameName, out List<Game.Score> scores))
                {
                    scores = new List<Game.Score>();
                    App42Store.Data.scores.Add(gameName, scores);
                }
                scores.Add(score);
                App42Store.Save();
                return new Game(new List<Game.Score> { score });
            });
        }

        /// <summary>
        /// Queries narrow the next request by document fields; the callers only ever clear it.
        /// </summary>
        public void SetQuery(string gameName, storage.Query query) { }

        /// <summary>
        /// Each user's best score saved between startDate and endDate (local times), best first.
        /// </summary>
        public void GetTopNRankers(string gameName, DateTime startDate, DateTime endDate, int max, App42CallBack callBack)
        {
            App42Store.Call(callBack, () =>
            {
                if (!App42Store.Data.scores.TryGetValue(gameName, out List<Game.Score> scores))
                    throw new App42Exception("Scores for the game '" + gameName + "' do not exist.", 404, 3013);
                DateTime from = startDate.ToUniversalTime();
                DateTime to = endDate.ToUniversalTime();
                List<Game.Score> top = scores.Where(s => s.createdOn >= from && s.createdOn <= to)
                    .GroupBy(s => s.userName).Select(user => user.OrderByDescending(s => s.value).First())
                    .OrderByDescending(s => s.value).Take(max).ToList();
                if (top.Count == 0)
                    throw new App42Exception("No scores for the game '" + gameName + "' in the given dates.", 404, 3015);
                return new Game(top);
            });
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Query { }

    public class Storage : App42Response
    {
        private readonly IList<JSONDocument> jsonDocList;

        internal Storage(string docId, string jsonDoc)
        {
            jsonDocList = new List<JSONDocument> { new JSONDocument(docId, jsonDoc) };
        }

        public IList<JSONDocument> GetJsonDocList() { return jsonDocList; }

        public class JSONDocument
        {
            private readonly string docId;
            private readonly string jsonDoc;

            internal JSONDocument(string docId, string jsonDoc)
            {
                this.docId = docId;
                this.jsonDoc = jsonDoc;
            }

            public string GetDocId() { return docId; }
            public string GetJsonDoc() { return jsonDoc; }
        }
    }

    public class StorageService : App42Service
    {
        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
        {
            App42Store.Call(callBack, () =>
            {
                string docId = Guid.NewGuid().ToString("N");
                App42Store.Collection(dbName, collectionName).Add(docId, json);
                App42Store.Save();
                return new Storage(docId, json);
            });
        }

        public void FindDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
        {
            App42Store.Call(callBack, () =>
            {
                if (!App42Store.Collection(dbName, collectionName).TryGetValue(docId, out string json))
                    throw new App42Exception("No document with the id '" + docId + "' in '" + collectionName + "'.", 404, 2601);
                return new Storage(docId, json);
            });
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.timer
{
    public class Timer : App42Response
    {
        private readonly DateTime currentTime;

        internal Timer(DateTime currentTime)
        {
            this.currentTime = currentTime;
        }

        public DateTime GetCurrentTime() { return currentTime; }
    }

    public class TimerService : App42Service
    {
        public void GetCurrentTime(App42CallBack callBack)
        {
            // The time comes from this machine's own clock, not from a server as in App42, so
            // changing the device clock changes the answer.
            App42Store.Call(callBack, () => new Timer(DateTime.UtcNow));
        }
    }
}
