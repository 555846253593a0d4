/*
 * The binding context exposing the news list. NewsModel adds one NewsEventContext for each
 * supported saved news event.
 */
using UnityEngine;
using EZData;

public class NewsContext : Context {
    private readonly Collection<NewsEventContext> _privateNews = new Collection<NewsEventContext>(false);
    public Collection<NewsEventContext> News {
      get {
        return _privateNews;
      }
    }
  }
